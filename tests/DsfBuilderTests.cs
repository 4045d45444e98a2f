/*
 * Drives DsfBuilder for each DsfType through startDataset, the add calls and endDataset, then
 * compares the text it writes line by line. The remaining tests cover the DataException cases and
 * rollback. Every test writes to one temp path, which written() reads and then deletes.
 */
using System.Data;
using System.IO;
using ElsaLin.DSF;
using Xunit;

public class DsfBuilderTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own random .dsf path.
    /// </summary>
    private readonly string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dsf");

    private DsfBuilder start(DsfBuilder.DsfType type, int rows)
    {
        DsfBuilder builder = new DsfBuilder();
        builder.type = type;
        // The row count is the number the dataset line shows, as in dataset, Test, 5.
        builder.startDataset(path, "Test", rows);
        return builder;
    }

    private string[] written()
    {
        string[] lines = File.ReadAllLines(path);
        File.Delete(path);
        return lines;
    }

    [Fact]
    public void WritesAVersionThreeDataset()
    {
        DsfBuilder builder = start(DsfBuilder.DsfType.DsfThree, 5);
        builder.addRowLabels("Markers", new[] { "m1", "m2", "m3", "m4", "m5" });
        byte[] calls = new byte[2];
        // Every code starts at 3. The next loop overwrites indexes 2, 0, 1 and 4 with i % 3, that
        // is 2, 0, 1 and 1, and leaves index 3 at 3. Through the value table this reads A_A, A_B,
        // B_B, ?_?, A_B. The 0 at index 0 shows that a later set replaces the earlier code.
        foreach (int i in new[] { 0, 1, 2, 3, 4 })
            builder.setStr4Value(calls, i, 3);
        foreach (int i in new[] { 2, 0, 1, 4 })
            builder.setStr4Value(calls, i, i % 3);
        builder.addStr4Column("S1", calls, new[] { "A_A", "A_B", "B_B", "?_?" });
        // Missing values are written as ?, and 2f and 0f as plain 2 and 0.
        builder.addFloatColumn("S1", new[] { 0.5f, -1.25f, builder.missingValueFloat(), 2f, 0f });
        builder.addIntColumn("S1", new[] { 7, builder.missingValueInt(), -3, 0, 12 });
        builder.addMMField("Top Strand", new[] { "[A/G]", "[T/C]", "[A/C]", "[A/G]", "[T/G]" });
        // Version three writes the marker map before the aux line, although the aux field was
        // added first.
        builder.addMarkerMap(new[] { "1", "1", "2", "10", "X" }, new[] { 100, 200, 50, 7, 9 });
        builder.endDataset();

        Assert.Equal(new[] {
            "dataset\tTest\t5",
            "meta\tIlluminaExportVersion\t4",
            "labels\tMarkers\tm1\tm2\tm3\tm4\tm5",
            "str4\tS1\tA_A\tA_B\tB_B\t?_?\tA_B",
            "float\tS1\t0.5\t-1.25\t?\t2\t0",
            "int\tS1\t7\t?\t-3\t0\t12",
            "markermap\tIllumina MM 5 Markers\t1\t1:100\t1:200\t2:50\t10:7\tX:9",
            "aux\tTop Strand\t[A/G]\t[T/C]\t[A/C]\t[A/G]\t[T/G]",
            "end",
        }, written());
    }

    [Fact]
    public void WritesAVersionOneDataset()
    {
        DsfBuilder builder = start(DsfBuilder.DsfType.DsfOne, 3);
        // Version one writes the column meta names right after the meta line, with an empty second
        // field.
        builder.setColumnMetaNames(new[] { "ABase", "BBase" });
        builder.addRowLabels("Samples", new[] { "S1", "S2", "S3" });
        byte[] calls = new byte[1];
        builder.setStr4Value(calls, 0, 2);
        builder.setStr4Value(calls, 2, 1);
        // Index 1 was never set and reads A_A, so the three samples come out B_B, A_A, A_B; the
        // allele pair becomes a columnmeta line.
        builder.addStr4Column("rs1", calls, new[] { "A_A", "A_B", "B_B", "?_?" }, new[] { "A", "G" });
        // No markermap line appears in the version one output.
        builder.addMarkerMap(new[] { "1" }, new[] { 5 });
        builder.endDataset();

        Assert.Equal(new[] {
            "dataset\tTest\t3",
            "meta\tIlluminaExportVersion\t4",
            "columnmetanames\t\tABase\tBBase",
            "labels\tSamples\tS1\tS2\tS3",
            "str4\trs1\tB_B\tA_A\tA_B",
            "columnmeta\trs1\tA\tG",
            "end",
        }, written());
    }

    [Fact]
    public void WritesAVersionTwoDataset()
    {
        DsfBuilder builder = start(DsfBuilder.DsfType.DsfTwo, 2);
        builder.addRowLabels("Markers", new[] { "m1", "m2" });
        builder.addFloatColumn("S1", new[] { builder.missingValueFloat(), 3.5f });
        // Version two names the map MM1, adds a columnproperty line for it and writes the chr:pos
        // pairs with no count field.
        builder.addMarkerMap(new[] { "2", "X" }, new[] { 11, 22 });
        builder.endDataset();

        Assert.Equal(new[] {
            "dataset\tTest\t2",
            "meta\tIlluminaExportVersion\t4",
            "labels\tMarkers\tm1\tm2",
            "float\tS1\t?\t3.5",
            "columnproperty\tMM1\tTableIndex",
            "markermap\tMM1\t2:11\tX:22",
            "end",
        }, written());
    }

    [Fact]
    public void ColumnsAVersionCannotHoldThrow()
    {
        DsfBuilder one = start(DsfBuilder.DsfType.DsfOne, 1);
        // Version one holds no float column and version two no str4 column; rollback removes each
        // half-written file.
        Assert.Throws<DataException>(() => one.addFloatColumn("S1", new[] { 1f }));
        one.rollback();
        DsfBuilder two = start(DsfBuilder.DsfType.DsfTwo, 1);
        Assert.Throws<DataException>(() => two.addStr4Column("S1", new byte[1], new[] { "A_A" }));
        two.rollback();
    }

    [Fact]
    public void StartingWhereNoFileCanBeMadeThrows()
    {
        DsfBuilder builder = new DsfBuilder();
        // The parent folder does not exist, and the failure surfaces as DataException.
        Assert.Throws<DataException>(() => builder.startDataset(Path.Combine(path, "no folder", "x.dsf"), "Test", 1));
    }

    [Fact]
    public void RollbackDeletesTheFile()
    {
        DsfBuilder builder = start(DsfBuilder.DsfType.DsfThree, 1);
        builder.addRowLabels("Markers", new[] { "m1" });
        builder.rollback();
        Assert.False(File.Exists(path));
    }
}
