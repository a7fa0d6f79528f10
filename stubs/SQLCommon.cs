// Stand-in for the SQL Server data access (DataLinkMesWork.SQLCommon): SQL Server can't be had, so
// each call runs its text on the SQLite file that the connection string's Database part names,
// through Mono.Data.Sqlite. It takes the T-SQL the program sends as SQL Server would: several
// statements in one text with no separator (one table of the DataSet for each result set, in
// order), IsNull, IF @@ROWCOUNT=0, declare @Name int=value, sys.tables, and datetime literals in
// the machine culture's form (stored as yyyy-MM-dd HH:mm:ss.fff). Like SQL Server, it refuses a bare
// True or False (which SQLite would read as 1 or 0) and a column set twice in one UPDATE (where
// SQLite would keep the last value). Parameters are bound by name, a DateTime in the stored form.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace DataLinkMesWork
{
    public static class SQLCommon
    {
        /// <summary>
        /// Unlike SQL Server's sys.tables, this has only these five columns, type_desc is always
        /// USER_TABLE, and create_date and modify_date are empty text rather than datetimes.
        /// </summary>
        private const string SysTables = "(select name, 'USER_TABLE' as type_desc, '' as create_date, '' as modify_date, 'U' as type"
            + " from sqlite_master where type='table' and name not like 'sqlite%')";

        public static bool ExecuteDataset(string sql, string connectionString, out DataSet dataSet, out string err)
        {
            return ExecuteDataset(sql, connectionString, new SqlParameter[0], out dataSet, out err);
        }

        public static bool ExecuteDataset(string sql, string connectionString, SqlParameter[] parameters, out DataSet dataSet, out string err)
        {
            dataSet = new DataSet();
            err = "";
            try
            {
                string file = DatabaseFile(connectionString);
                if (file == null || !File.Exists(file))
                    throw new ArgumentException("no database file: " + (file ?? "(no Database in the connection string)"));
                using (var conn = new SqliteConnection("Data Source=" + file + ";Version=3"))
                {
                    conn.Open();
                    Run(conn, "PRAGMA busy_timeout=10000", null, parameters);
                    var variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    int lastChanges = 0;
                    foreach (var statement in Split(sql))
                    {
                        string text = statement.Text;
                        Match declare = Regex.Match(text, @"^declare\s+@(\w+)\s+\w+\s*=\s*(.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                        if (declare.Success)
                        {
                            // The declared type is ignored. The value text is kept and pasted in
                            // place of @Name by Translate, so SQL Server's conversion to the
                            // declared type does not happen.
                            variables[declare.Groups[1].Value] = declare.Groups[2].Value.Trim();
                            continue;
                        }
                        if (statement.OnlyIfNoRowChanged && lastChanges != 0) continue;
                        lastChanges = Run(conn, Translate(text, variables), dataSet, parameters);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                err = ex.Message;
                return false;
            }
            finally
            {
                if (dataSet.Tables.Count == 0) dataSet.Tables.Add(new DataTable());
            }
        }

        private static string DatabaseFile(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString)) return null;
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().Equals("Database", StringComparison.OrdinalIgnoreCase))
                    return part.Substring(eq + 1).Trim();
            }
            return null;
        }

        private static int Run(SqliteConnection conn, string text, DataSet dataSet, SqlParameter[] parameters)
        {
            using (var cmd = new SqliteCommand(text, conn))
            {
                foreach (SqlParameter p in parameters)
                    if (Regex.IsMatch(text, p.ParameterName + @"\b", RegexOptions.IgnoreCase))
                        cmd.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) : p.Value));
                if (dataSet != null && Regex.IsMatch(text, @"^\s*select\b", RegexOptions.IgnoreCase))
                {
                    var table = new DataTable();
                    // Column types come from SQLite, so an integer column loads as Int64 where SQL
                    // Server's int would give Int32. The tests compare such values with long.
                    using (var reader = cmd.ExecuteReader()) table.Load(reader);
                    dataSet.Tables.Add(table);
                    return table.Rows.Count;
                }
                return cmd.ExecuteNonQuery();
            }
        }

        private class Statement
        {
            public string Text;
            public bool OnlyIfNoRowChanged;
        }

        /// <summary>Cuts a text into statements at the keywords that open one, outside strings and brackets.</summary>
        private static List<Statement> Split(string sql)
        {
            var list = new List<Statement>();
            int start = 0, depth = 0;
            string kind = null, lastWord = null;
            bool sawValues = false, sawSelect = false, pendingIf = false, inIf = false;
            Action<int> cut = end =>
            {
                string text = sql.Substring(start, end - start).Trim();
                if (inIf)
                {
                    // Only IF @@ROWCOUNT=0 is taken. Any other IF condition throws
                    // NotSupportedException, where SQL Server would run it.
                    if (!Regex.IsMatch(text, @"^@@ROWCOUNT\s*=\s*0$", RegexOptions.IgnoreCase))
                        throw new NotSupportedException("IF " + text);
                    pendingIf = true;
                    inIf = false;
                }
                else if (text.Length > 0)
                {
                    list.Add(new Statement { Text = text, OnlyIfNoRowChanged = pendingIf });
                    pendingIf = false;
                }
                start = end;
            };
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    i = StringEnd(sql, i);
                    continue;
                }
                if (c == '(') { depth++; continue; }
                if (c == ')') { depth--; continue; }
                if (!(char.IsLetter(c) || c == '_' || c == '@') || (i > 0 && (char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_' || sql[i - 1] == '@' || sql[i - 1] == '.')))
                    continue;
                int j = i;
                while (j < sql.Length && (char.IsLetterOrDigit(sql[j]) || sql[j] == '_' || sql[j] == '@')) j++;
                string word = sql.Substring(i, j - i).ToLowerInvariant();
                if (depth == 0)
                {
                    bool opens = word == "insert" || word == "update" || word == "delete" || word == "declare" || word == "if";
                    if (word == "select")
                    {
                        bool insertSelect = kind == "insert" && !sawValues && !sawSelect;
                        bool union = lastWord == "union" || lastWord == "all" || lastWord == "except" || lastWord == "intersect";
                        opens = !(insertSelect || union || kind == null);
                        if (insertSelect) sawSelect = true;
                    }
                    if (opens || (kind == null && word == "select"))
                    {
                        cut(i);
                        kind = word;
                        sawValues = sawSelect = false;
                        if (word == "if") { inIf = true; start = j; }
                    }
                    if (word == "values") sawValues = true;
                }
                lastWord = word;
                i = j - 1;
            }
            cut(sql.Length);
            return list;
        }

        private static string Translate(string text, IDictionary<string, string> variables)
        {
            string outsideStrings = Regex.Replace(text, @"'(?:[^']|'')*'", "''");
            if (Regex.IsMatch(outsideStrings, @"\b(true|false)\b", RegexOptions.IgnoreCase))
                throw new ArgumentException("Invalid column name True or False: " + text);
            Match set = Regex.Match(outsideStrings, @"^update\s.*?\bset\b(.*?)(\bwhere\b|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            var columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match column in Regex.Matches(set.Groups[1].Value, @"(?:^|,)\s*(\w+)\s*="))
                if (!columns.Add(column.Groups[1].Value))
                    throw new ArgumentException("The column name '" + column.Groups[1].Value + "' is specified more than once: " + text);
            foreach (var v in variables)
                text = Regex.Replace(text, @"(?<!@)@" + v.Key + @"\b", v.Value, RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\bIsNull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\bsys\.tables\b", SysTables, RegexOptions.IgnoreCase);
            // A literal in the culture's DateTime.ToString() form ("G") becomes the stored form.
            return Regex.Replace(text, @"'((?:[^']|'')*)'", m =>
                DateTime.TryParseExact(m.Groups[1].Value, "G", CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime when)
                    ? "'" + when.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'"
                    : m.Value);
        }

        /// <summary>The index of the quote that closes the string literal opened at open ('' stays inside).</summary>
        private static int StringEnd(string text, int open)
        {
            int k = open + 1;
            while (k < text.Length && !(text[k] == '\'' && (k + 1 >= text.Length || text[k + 1] != '\''))) k += text[k] == '\'' ? 2 : 1;
            return k;
        }
    }
}
