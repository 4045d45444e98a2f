// Stand-in for the genome viewer's plug-in interface (Illumina.IGVInterface), which belongs to
// the host program and can't be had here. It holds only what the bookmark plug-in and the
// example host call: the host loads the sample tables, runs the algorithm and reads back the
// templates, bookmarks and progress values that it left.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Illumina.IGVInterface
{
    /// <summary>
    /// A bookmark style: its name and how the bookmarked region is filled.
    /// </summary>
    public class BookmarkTypeTemplate
    {
        public readonly string Name;
        public int FillOpacity;
        public string FillStyle;

        /// <summary>
        /// The colour and the flag are not kept: nothing here draws a bookmark.
        /// </summary>
        public BookmarkTypeTemplate(string name, Color color, bool flag)
        {
            Name = name;
        }
    }

    /// <summary>
    /// A region of one sample's chromosome, drawn in the style of its template.
    /// </summary>
    public class Bookmark
    {
        public string SampleID;
        public string ChrName;
        public int BaseStartPos;
        public int BaseEndPos;
        public DateTime EntryDate;
        public BookmarkTypeTemplate BookmarkType { get; private set; }

        public void SetBookmarkType(BookmarkTypeTemplate template)
        {
            BookmarkType = template;
        }
    }

    /// <summary>
    /// The bookmarks an algorithm adds, with the templates they are drawn in.
    /// </summary>
    public class BookmarkCollection : List<Bookmark>
    {
        public readonly List<BookmarkTypeTemplate> Templates = new List<BookmarkTypeTemplate>();

        public void AddBookmarkTemplate(BookmarkTypeTemplate template)
        {
            Templates.Add(template);
        }
    }

    /// <summary>
    /// The sample names of each table the host has loaded.
    /// </summary>
    public class SampleTableInterface
    {
        private readonly Dictionary<string, string[]> tables = new Dictionary<string, string[]>();

        public void SetSampleNames(string table, string[] names)
        {
            tables[table] = names;
        }

        public string[] GetSampleNames(string table)
        {
            return tables[table];
        }
    }

    /// <summary>
    /// Base class of an auto-bookmark algorithm. The host fills TableInterface, calls Run and
    /// reads Bookmarks and Progress.
    /// </summary>
    public abstract class IAutoBookmarkAlgorithm
    {
        public string AlgorithmAuthor { get; protected set; }
        public string AlgorithmDescription { get; protected set; }
        public string AlgorithmName { get; protected set; }
        public string AlgorithmVersion { get; protected set; }

        public readonly BookmarkCollection Bookmarks = new BookmarkCollection();
        public readonly SampleTableInterface TableInterface = new SampleTableInterface();
        public readonly List<int> Progress = new List<int>();

        protected abstract void FindBookmarks();

        public abstract string GetSampleSourceTable();

        protected void ProgressUpdate(int percent)
        {
            Progress.Add(percent);
        }

        /// <summary>
        /// The host's way to run the algorithm.
        /// </summary>
        public void Run()
        {
            FindBookmarks();
        }
    }
}
