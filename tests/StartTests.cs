using System.IO;
using DalmeVex;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheLicenceCheckRefusesAndTheWindowLoadsNothing()
    {
        string cs = Db.New();
        ModelManagement.dc_Config = null;
        ModelManagement.connectionString = null;
        var window = new ModelManagement(cs);
        Assert.Null(ModelManagement.dc_Config);
        Assert.Null(ModelManagement.connectionString);
        window.Dispose();
    }
}
