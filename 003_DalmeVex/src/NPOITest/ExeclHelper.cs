using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace NPOITest
{
    /// <summary>
    /// Writes a DataSet to an Excel file: one sheet a table, named after it, a header row of column
    /// names, then the rows. .xls goes through HSSF, anything else through XSSF.
    /// </summary>
    public class ExeclHelper
    {
        public static void DataSetToExcel(DataSet dataSet, string path)
        {
            IWorkbook workbook = path.ToLower().EndsWith(".xls") ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            foreach (DataTable table in dataSet.Tables)
            {
                ISheet sheet = workbook.CreateSheet(table.TableName);
                IRow header = sheet.CreateRow(0);
                for (int c = 0; c < table.Columns.Count; c++)
                    header.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    IRow row = sheet.CreateRow(r + 1);
                    for (int c = 0; c < table.Columns.Count; c++)
                    {
                        object value = table.Rows[r][c];
                        if (value is double || value is float || value is decimal || value is long || value is int || value is short)
                            row.CreateCell(c).SetCellValue(System.Convert.ToDouble(value));
                        else
                            row.CreateCell(c).SetCellValue(value.ToString());
                    }
                }
            }
            using (FileStream stream = File.Create(path))
                workbook.Write(stream);
        }
    }
}
