/*
 * Builds an empty DataTable with eight columns for showing imported device data: name, layer, the
 * third column, row, column, and X, Y and Z.
 */
namespace ModelBasic
{
    public class CreateTable
    {
        public static System.Data.DataTable CreateDataTableForShowDeviceImportData()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("名称");
            dt.Columns.Add("层");
            dt.Columns.Add("该层最牢");
            dt.Columns.Add("排");
            dt.Columns.Add("列");
            dt.Columns.Add("X");
            dt.Columns.Add("Y");
            dt.Columns.Add("Z");
            // The columns are added without a type, so each one holds strings, and callers must
            // fill rows in this column order.
            return dt;
        }
    }
}
