/*
 * Loads tab-separated tables from text files into a DataTable and selects filtered or distinct
 * rows from DataTables. GetBasicData reads the first line as column names and keeps only data rows
 * whose ACTIVE field is Y. SelectDistinctGroup filters into a copy of the schema with SelectTable,
 * then passes the result to SelectDistinct, whose helpers compare, copy and remember field values
 * row by row.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace BasicData
{
	[Serializable]
	public class jsonobj
	{
		public string Type;
		public string Name;
		public string Param;
		public string Pagination;
		public bool HasReturn;
	}

	[Serializable]
	public class jsonobjV2
	{
		public string Type;
		public string Name;
		public object Param;
		public string Pagination;
		public bool HasReturn;
	}

	public class MesBasicData
	{
		public static DataTable GetBasicData(string fileName)
		{
			// Lines are decoded with the platform default encoding, and a file with only a header
			// line, or no lines at all, yields null rather than an empty table.
			string[] allLines = File.ReadAllLines(fileName, Encoding.Default);
			if (allLines.Length < 2)
			{
				return null;
			}
			string[] array = allLines[0].Split(new char[]
			{
				'\t'
			});
			DataTable objTable = new DataTable();
			for (int j = 0; j < array.Length; j++)
			{
				objTable.Columns.Add(array[j]);
			}
			for (int i = 1; i < allLines.Length; i++)
			{
				// objRow is a scratch row used only to read ACTIVE, so the header must contain an
				// ACTIVE column; the kept row is added from the trimmed array2 values.
				DataRow objRow = objTable.NewRow();
				string[] array2 = allLines[i].Split(new char[]
				{
					'\t'
				});
				for (int k = 0; k < array2.Length; k++)
				{
					// Strips surrounding double quotes, so a quoted "Y" in the file still passes
					// the ACTIVE test.
					array2[k] = array2[k].Trim(new char[]
					{
						'"'
					}).TrimEnd(new char[]
					{
						'"'
					});
					objRow[k] = array2[k];
				}
				if (objRow["ACTIVE"].ToString() == "Y")
				{
					objTable.Rows.Add(array2);
				}
			}
			return objTable;
		}

		public class DataTableSelect
		{
			public static DataTable SelectTable(DataTable SourceTable, string filterString)
			{
				// Clone copies the columns but no rows, so no matches gives an empty table with
				// the source schema.
				DataTable tble = SourceTable.Clone();
				DataRow[] rowsSelect = SourceTable.Select(filterString);
				if (rowsSelect != null && rowsSelect.Length != 0)
				{
					foreach (DataRow item in rowsSelect)
					{
						tble.ImportRow(item);
					}
				}
				return tble;
			}

			public static DataTable SelectDistinctGroup(DataTable SourceTable, string filterString, params string[] FieldNames)
			{
				DataTable dtTmp = MesBasicData.DataTableSelect.SelectTable(SourceTable, filterString);
				DataTable dtDis = MesBasicData.DataTableSelect.SelectDistinct(dtTmp, FieldNames);
				return dtDis;
			}

			public static DataTable SelectDistinct(DataTable SourceTable, params string[] FieldNames)
			{
				if (FieldNames == null || FieldNames.Length == 0)
				{
					throw new ArgumentNullException("FieldNames");
				}
				object[] lastValues = new object[FieldNames.Length];
				DataTable dt = new DataTable();
				foreach (string str in FieldNames)
				{
					dt.Columns.Add(str, SourceTable.Columns[str].DataType);
				}
				// Sorting by all the fields puts equal combinations next to each other, so
				// comparing each row with the last added one is enough; for example, sorted rows
				// (A,1),(A,1),(B,2) give (A,1),(B,2).
				DataRow[] dr = SourceTable.Select("", string.Join(",", FieldNames));

				foreach (DataRow item in dr)
				{
					if (!MesBasicData.DataTableSelect.FieldValuesEqual(lastValues, item, FieldNames))
					{
						dt.Rows.Add(MesBasicData.DataTableSelect.CopyFields(item, dt.NewRow(), FieldNames));
						MesBasicData.DataTableSelect.StoreLastValues(lastValues, item, FieldNames);
					}
				}
				return dt;
			}

			private static bool FieldValuesEqual(object[] lastValues, DataRow currentRow, string[] fieldNames)
			{
				// lastValues starts all null, so the first row never counts as equal and is always
				// added.
				bool allEqual = true;
				for (int i = 0; i < fieldNames.Length; i++)
				{
					if (lastValues[i] == null || !lastValues[i].Equals(currentRow[fieldNames[i]]))
					{
						allEqual = false;
						break;
					}
				}
				return allEqual;
			}

			private static DataRow CopyFields(DataRow sourceRow, DataRow destRow, string[] fieldNames)
			{
				foreach (string str in fieldNames)
				{
					destRow[str] = sourceRow[str];
				}
				return destRow;
			}

			private static void StoreLastValues(object[] lastValues, DataRow currentRow, string[] fieldNames)
			{
				for (int i = 0; i < fieldNames.Length; i++)
				{
					lastValues[i] = currentRow[fieldNames[i]];
				}
			}
		}
	}
}
