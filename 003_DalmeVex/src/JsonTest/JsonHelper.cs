/*
 * Turns a DataTable into a one-property JSON object whose value is an array of row objects, and
 * turns such an array back into a DataTable. The way back yields only string columns, added in the
 * order their names first appear.
 */
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonTest
{
    /// <summary>
    /// A table as JSON: {"tableName":[{"column":value,...},...]}, and such an array of rows back.
    /// </summary>
    public class JsonHelper
    {
        public static string DataTableToJson(string tableName, DataTable table)
        {
            JArray rows = new JArray();
            foreach (DataRow row in table.Rows)
            {
                JObject item = new JObject();
                foreach (DataColumn column in table.Columns)
                    item[column.ColumnName] = row.IsNull(column) ? JValue.CreateNull() : JToken.FromObject(row[column]);
                rows.Add(item);
            }
            return new JObject { [tableName] = rows }.ToString(Formatting.None);
        }

        public static DataTable JsonToDataTable(string json)
        {
            DataTable table = new DataTable();
            // DateParseHandling.None keeps date-like text as a plain string, so it comes back
            // exactly as written rather than reformatted.
            JArray rows = JsonConvert.DeserializeObject<JArray>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            foreach (JObject item in rows)
            {
                DataRow row = table.NewRow();
                foreach (JProperty property in item.Properties())
                {
                    // A column first seen in a later row leaves earlier rows DBNull in it, and a
                    // JSON null also leaves the cell DBNull.
                    if (!table.Columns.Contains(property.Name)) table.Columns.Add(property.Name);
                    // The invariant culture keeps numbers culture-free: 1.5 gives "1.5" even where
                    // the machine writes "1,5".
                    if (property.Value.Type != JTokenType.Null) row[property.Name] = ((JValue)property.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
