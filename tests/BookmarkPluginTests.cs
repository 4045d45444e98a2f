/*
 * Runs the bookmark plug-in as its host would. The sample names go into the table the plug-in
 * names, and Run opens the import dialog. Dialogs then fills in the file path and presses OK or
 * Cancel. The tests check the bookmarks, their templates and the progress values left behind.
 */
using System.IO;
using System.Linq;
using Illumina.IGVInterface;
using Xunit;

public class BookmarkPluginTests
{
    /// <summary>
    /// Answers the import dialog with the file's path and OK.
    /// </summary>
    private static void pick(System.Windows.Forms.Form dialog, string segments)
    {
        // Typing the path straight into the box skips Browse, so no file picker opens.
        Dialogs.Find<System.Windows.Forms.TextBox>(dialog, "bookmarkFileTextBox").Text = segments;
        Dialogs.Press(dialog, "okButton");
    }

    [Fact]
    public void ImportsTheSegmentsOfTheTablesSamples()
    {
        BookmarkPlugin.BookmarkPlugin plugin = new BookmarkPlugin.BookmarkPlugin();
        plugin.TableInterface.SetSampleNames(plugin.GetSampleSourceTable(), File.ReadAllLines("SampleNames.txt"));

        Dialogs.Answer(plugin.Run, dialog => pick(dialog, "Segments.csv"));

        Assert.Equal(new[] {
            "Sample1 [EA] 1 10000 25000 Green",
            "Sample1 [EA] 1 40000 52000 Red",
            "Sample1 [EA] 3 1500 9000 Green",
            "Sample2 [AF] 2 700 8800 Green",
            "Sample2 [AF] X 120000 150000 Red",
            "Sample2 [AF] X 160000 161000 Green",
        }, plugin.Bookmarks.Select(b => string.Join(" ", b.SampleID, b.ChrName, b.BaseStartPos, b.BaseEndPos, b.BookmarkType.Name)));
        Assert.Equal(new[] { "Red", "Green" }, plugin.Bookmarks.Templates.Select(t => t.Name));
        // Seven data rows: each imported row adds 1/0.07 percent; the unknown sample's row adds none.
        Assert.Equal(new[] { 14, 28, 42, 57, 71, 85 }, plugin.Progress);
    }

    [Fact]
    public void MatchesATableNameWithoutSuffixAndImportsALastRowWithoutNewline()
    {
        BookmarkPlugin.BookmarkPlugin plugin = new BookmarkPlugin.BookmarkPlugin();
        // Sample1 keeps a bracketed suffix and Sample2 has none, while the CSV names both bare;
        // the bookmarks carry the table's full name.
        plugin.TableInterface.SetSampleNames(plugin.GetSampleSourceTable(), new[] { "Sample1 [EA]", "Sample2" });
        string segments = Path.GetTempFileName();
        // The last row ends without a newline and must still be imported.
        File.WriteAllText(segments, "Sample,Chr,Start,Stop\nSample1,1,10,20\nSample2,2,30,40");

        Dialogs.Answer(plugin.Run, dialog => pick(dialog, segments));
        File.Delete(segments);

        Assert.Equal(new[] { "Sample1 [EA] 1 10 20", "Sample2 2 30 40" }, plugin.Bookmarks.Select(b => string.Join(" ", b.SampleID, b.ChrName, b.BaseStartPos, b.BaseEndPos)));
        // Two data rows give 100 / 2 = 50 percent for each row.
        Assert.Equal(new[] { 50, 100 }, plugin.Progress);
    }

    [Fact]
    public void CancelImportsNothing()
    {
        // No sample names are set; the stub's GetSampleNames would throw KeyNotFoundException for
        // this table if the run asked for them.
        BookmarkPlugin.BookmarkPlugin plugin = new BookmarkPlugin.BookmarkPlugin();

        Dialogs.Answer(plugin.Run, dialog => Dialogs.Press(dialog, "cancelButton"));

        Assert.Empty(plugin.Bookmarks);
    }
}
