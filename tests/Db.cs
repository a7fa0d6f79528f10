/*
 * Gives each test its own SQLite file built from the schema script and sets the program's static
 * connection state to it, as Program.Main and connecting do. New must run before Query, which
 * reads SqlOperation.connectionString. Because that state is static, the assembly turns off
 * parallel test runs.
 */
using System;
using System.Data;
using System.IO;
using DalmeVex;
using Mono.Data.Sqlite;
using ModelBasic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new database made from the schema script, joined to SqlOperation as the program joins it.</summary>
public static class Db
{
    /// <summary>
    /// The path climbs four folders up from the test output folder to reach the program's sql
    /// folder.
    /// </summary>
    public static string Schema = Path.Combine(AppContext.BaseDirectory, "../../../../003_DalmeVex/sql/schema.sql");

    public static string New()
    {
        // A new GUID name keeps each test's database apart, so no test sees rows another test
        // left.
        string file = Path.Combine(Path.GetTempPath(), "dalmevex-" + Guid.NewGuid().ToString("N") + ".db");
        using (var conn = new SqliteConnection("Data Source=" + file + ";Version=3"))
        {
            conn.Open();
            using (var cmd = new SqliteCommand(File.ReadAllText(Schema), conn)) cmd.ExecuteNonQuery();
        }
        // Only the Database part names the file; SQLCommon's stub reads no other part.
        string cs = "Server=127.0.0.1;Database=" + file + ";User ID=sa;Password=none";
        ErrDef.iErrHandler = new ErrHandler<string>();
        NewIProjectVar.GetNewIProjectVar();
        // Both static strings must be set before SelectActivityProject, which runs against the new
        // database.
        ModelManagement.connectionString = SqlOperation.connectionString = cs;
        SqlOperation.SqlProject.SelectActivityProject(cs);
        return cs;
    }

    public static DataTable Query(string sql)
    {
        Assert.True(DataLinkMesWork.SQLCommon.ExecuteDataset(sql, SqlOperation.connectionString, out DataSet ds, out string err), err);
        return ds.Tables[0];
    }
}
