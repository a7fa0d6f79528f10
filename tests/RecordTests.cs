/*
 * Checks tag value records in their text and object forms, the type-name conversion they rely on,
 * and loading and filtering basic data from a tab-separated file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BasicData;
using DoWhatPlc;
using Xunit;

public class RecordTests
{
    [Fact]
    public void ATagValueRecordGoesToTextAndBackWithItsTypeAndTime()
    {
        // One value of each of eight CLR types. Each must come back equal to the original and of
        // the same type.
        object[] values = { 42, true, 1.5f, 7u, 9L, 11UL, 2.25, "text" };
        foreach (object value in values)
        {
            var text = new ReturnValueString("100", value, "Op1", "3");
            ReturnValueObject back = text.ReturnValueToObject();
            Assert.Equal(value, back.TagValue);
            // The text timestamp keeps milliseconds, in the format yyyy-MM-dd HH:mm:ss fff.
            Assert.Equal(text.TimeStamp, back.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss fff"));
            Assert.Equal(("100", "Op1", "3"), (back.TagID, back.OpName, back.TagTypeCodeID));
            ReturnValueString again = back.ReturnValueToString();
            Assert.Equal((text.TimeStamp, text.ValueType, text.TagValue), (again.TimeStamp, again.ValueType, again.TagValue));
        }
    }

    [Fact]
    public void TypeNamesConvertToTheirOwnTypes()
    {
        // Type names match regardless of case, so "int16" gives short. An unknown name returns the
        // text unchanged.
        Assert.IsType<short>(ReturnValueObject.GetTypeValue("int16", "5"));
        Assert.IsType<int>(ReturnValueObject.GetTypeValue("Int32", "5"));
        Assert.IsType<ushort>(ReturnValueObject.GetTypeValue("UInt16", "5"));
        Assert.Equal("5", ReturnValueObject.GetTypeValue("unknown", "5"));
        Assert.Throws<FormatException>(() => new ReturnValueObject("1", "abc", valueType: "Int32"));
        // An unreadable timestamp does not throw; the record takes the current time instead.
        var late = new ReturnValueObject("1", "1", timeStamp: "not a time");
        Assert.True((DateTime.Now - late.TimeStamp).TotalMinutes < 1);
    }

    [Fact]
    public void BasicDataKeepsActiveRowsAndFilters()
    {
        string file = Path.GetTempFileName();
        // A header row comes first, then data. Only rows with ACTIVE Y are kept, and the quotes
        // around A are removed.
        File.WriteAllLines(file, new[] { "NAME\tGROUP\tACTIVE", "\"A\"\tG1\tY", "B\tG1\tN", "C\tG2\tY", "D\tG2\tY" });
        DataTable table = MesBasicData.GetBasicData(file);
        Assert.Equal(new[] { "A", "C", "D" }, table.Rows.Cast<DataRow>().Select(r => r["NAME"].ToString()));
        Assert.Equal(2, MesBasicData.DataTableSelect.SelectTable(table, "GROUP='G2'").Rows.Count);
        Assert.Equal(new[] { "G1", "G2" }, MesBasicData.DataTableSelect.SelectDistinct(table, "GROUP").Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        // Filtering out A leaves C and D, both in G2, so one distinct group remains.
        Assert.Single(MesBasicData.DataTableSelect.SelectDistinctGroup(table, "NAME<>'A'", "GROUP").Rows.Cast<DataRow>());
        Assert.Throws<ArgumentNullException>(() => MesBasicData.DataTableSelect.SelectDistinct(table));
        File.WriteAllLines(file, new[] { "NAME\tACTIVE" });
        // A file with only a header gives null rather than an empty table.
        Assert.Null(MesBasicData.GetBasicData(file));
    }
}
