using Xunit;

/// <summary>
/// LocalData's CSV tables: header first, rows keyed by their first cell, the last line dropped.
/// </summary>
public class LocalDataTests
{
    [Fact]
    public void TableRowsAreKeyedByFirstCellUnderTheHeader()
    {
        LocalData.SetLocalData("ID,name,moneyCount\n1,gold,100\n2,gem,5\n", "TestTable");

        Assert.Equal(2, LocalData.GetTableCount("TestTable"));
        Assert.Equal("5", LocalData.GetValue("TestTable", "2", "moneyCount"));
        Assert.Equal(new[] { "gold", "gem" }, LocalData.GetAttributes("TestTable", "name"));
    }

    [Fact]
    public void LastLineIsDroppedEvenWithoutNewline()
    {
        LocalData.SetLocalData("ID,name\n1,a\n2,b", "NoNewline");

        Assert.Equal(1, LocalData.GetTableCount("NoNewline"));
    }
}
