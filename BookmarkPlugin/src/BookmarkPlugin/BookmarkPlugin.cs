using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using Illumina.IGVInterface;

namespace BookmarkPlugin
{
    public class BookmarkPlugin : IAutoBookmarkAlgorithm
    {
        private readonly Char DELIMITER = ',';

        /// <summary>
        /// Initialize the plugin's name, version, author, and description.
        /// </summary>
        public BookmarkPlugin()  
        {
            AlgorithmAuthor = "ElsaLin Inc.";
            AlgorithmDescription = "Imports the values in a bookmark file created by HelixTree's Copy Number Import tool.";
            AlgorithmName = "HelixTree Segment Importer";
            AlgorithmVersion = "2.2";
        }

        /// <summary>
        /// Read the input file and import the bookmarks that it defines
        /// </summary>
        protected override void FindBookmarks()
        {
            // Call a form to retrieve the file path and name. Contained in BookmarkImportDialog.cs.
            BookmarkImportDialog importDialog = new BookmarkImportDialog();
            if (importDialog.ShowDialog() != DialogResult.OK)
                return;

            // Create the CVSParser for our import file
            CSVParser parser = new CSVParser(importDialog.getBookmarkFilename());
            // Line 0 is skipped as a header, so numLines counts only the data rows after it.
            int numLines = parser.getLineNumber() - 1;

            // Create template bookmarks for color alternation
            BookmarkTypeTemplate bookmarkTemplateRed = new BookmarkTypeTemplate("Red", System.Drawing.Color.Red,
            false);
            bookmarkTemplateRed.FillOpacity = 30;
            bookmarkTemplateRed.FillStyle = "Solid";
            Bookmarks.AddBookmarkTemplate(bookmarkTemplateRed);

            BookmarkTypeTemplate bookmarkTemplateGreen = new BookmarkTypeTemplate("Green", System.Drawing.Color.Green,
            false);
            bookmarkTemplateGreen.FillOpacity = 30;
            bookmarkTemplateGreen.FillStyle = "Solid";
            Bookmarks.AddBookmarkTemplate(bookmarkTemplateGreen);

            // Create our variables for progress bar update
            Bookmark currentBookmark;
            Single totalImported = 0;
            // One percent of the rows; with 500 rows numPer is 5, so 50 imported rows report 10.
            // Rows that find no matching sample still count in numLines, so the bar may stop short
            // of 100.
            float numPer = numLines/(float)100;

            // Set-up our values for bookmark coloration based off of the sample name
            bool insert = true;
            String currentSampleName = null;

            // Iterate over the rows of the file.
            for (int i = 1; i < numLines+1; i++)
            {
                // Returns null only past the last counted line, which the loop bound already
                // avoids.
                String[] lineElements = parser.getLineElements(i, DELIMITER);
                
                if (lineElements !=null)
                {
                    // Sample Name in 0th column, Chromosome Name in the 1st column. Start in 2nd column, Stop in 3rd column.
                    currentBookmark = new Bookmark();
                    String importedSampleName = lineElements[0];

                    // Seeded from the first row seen, so the first sample starts on green without
                    // going through the reset branch below.
                    if (currentSampleName == null)
                        currentSampleName = importedSampleName;
              
                    // The table's sample names will probably differ from those in the imported bookmarks list. 
                    // This will check to see if my IDs generally match (I.e. 'Sample1' = Sample1[EA]).
                    String[] sample_names = TableInterface.GetSampleNames("GT Samples");

                    String validSampleName = null;

                    // If several table names share the same prefix, the last match wins.
                    for (int j = 0; j < sample_names.Length; j++)
                    {
                        String tableSampleName = null;
                        int leftBraceIndex = sample_names[j].IndexOf('[');

                        // Drops the bracketed suffix and the one character before it, so "Sample1
                        // [EA]" becomes "Sample1". A table name with no '[', or starting with one,
                        // is compared whole.
                        tableSampleName = leftBraceIndex > 0 ? sample_names[j].Remove(leftBraceIndex - 1) : sample_names[j];

                        if (tableSampleName == importedSampleName)
                            validSampleName = sample_names[j];
                    }

                    if (validSampleName != null)
                    {
                        currentBookmark.SampleID = validSampleName;

                        currentBookmark.ChrName = lineElements[1];

                        // Convert.ToInt32 throws on blank or non-numeric text, which ends the
                        // whole import.
                        currentBookmark.BaseStartPos = Convert.ToInt32(lineElements[2]);
                        currentBookmark.BaseEndPos = Convert.ToInt32(lineElements[3]);
                        currentBookmark.EntryDate = DateTime.Now;

                        // If imported name changes, change fill color
                        if (currentSampleName != importedSampleName)
                        {
                            // Restart the alternation at the first color
                            insert = true;
                            currentSampleName = importedSampleName;
                        }

                        // Green is always first for a new sample, then red, then green again, so
                        // neighbouring segments of one sample differ in colour.
                        if (insert)
                            currentBookmark.SetBookmarkType(bookmarkTemplateGreen);
                        else
                            currentBookmark.SetBookmarkType(bookmarkTemplateRed);
                        insert = !insert;
                        Bookmarks.Add(currentBookmark);


                        // update the progress bar; increments of 1%
                        totalImported++;
                        ProgressUpdate((int)(totalImported/numPer));

                    }
                }
            }

        }

        /// <summary>
        /// Must match the table name queried above so bookmark SampleIDs resolve against the same
        /// samples.
        /// </summary>
        public override string GetSampleSourceTable()
        {
            return "GT Samples";
        }
    }
}
