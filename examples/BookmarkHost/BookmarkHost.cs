// Plays the genome viewer's part for the bookmark importer: loads the sample names of the
// table the algorithm names, runs it (its dialog asks for the CSV file) and prints the
// bookmarks and progress values it left.
// Usage: BookmarkHost <sample names file, one a line>
using System;
using System.IO;
using Illumina.IGVInterface;

static class BookmarkHost
{
    [STAThread]
    static void Main(string[] args)
    {
        BookmarkPlugin.BookmarkPlugin plugin = new BookmarkPlugin.BookmarkPlugin();
        plugin.TableInterface.SetSampleNames(plugin.GetSampleSourceTable(), File.ReadAllLines(args[0]));
        Console.WriteLine(plugin.AlgorithmName + " " + plugin.AlgorithmVersion);
        plugin.Run();
        foreach (Bookmark bookmark in plugin.Bookmarks)
        {
            Console.WriteLine(string.Join("\t", bookmark.SampleID, bookmark.ChrName, bookmark.BaseStartPos, bookmark.BaseEndPos, bookmark.BookmarkType.Name));
        }
        Console.WriteLine("Progress: " + string.Join(", ", plugin.Progress));
    }
}
