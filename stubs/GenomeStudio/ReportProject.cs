// Stand-in for the host's loaded project: the data side of the Illumina.GenomeStudio.Reports
// stand-in. It is read from the two tab-separated tables the host exports, a Sample Table and a
// Full Data Table, and every SNP and sample is included.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Illumina.GenomeStudio.Reports
{
    public class ReportProject : IReportInformation, IGenomeStudioTable, ISampleTable
    {
        public const string FullDataTable = "Full Data Table";
        public const string SampleTable = "Sample Table";

        /// <summary>
        /// A header row and its data rows.
        /// </summary>
        private class Table
        {
            public readonly string[] header;
            public readonly List<string[]> rows = new List<string[]>();

            public Table(string fileName)
            {
                string[] lines = File.ReadAllLines(fileName);
                header = lines[0].Split('\t');
                for (int i = 1; i < lines.Length; i++)
                {
                    if (lines[i].Length > 0)
                        rows.Add(lines[i].Split('\t'));
                }
            }
        }

        private readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();
        private readonly string[] sampleIDs;
        private readonly List<string> subColumns = new List<string>();
        private readonly List<LocusReportData> snps = new List<LocusReportData>();

        public string Filename { get; private set; }

        /// <summary>
        /// The Full Data Table has the columns Name, Chr, Position, the A and B alleles on each
        /// strand (Top, Forward, Design), then "Sample ID.Sub Column" cells for each sample in
        /// Sample Table order. The Sample Table has at least "Sample ID" and "Gender".
        /// </summary>
        public ReportProject(string fullDataTable, string sampleTable, string filename)
        {
            Filename = filename;
            Table full = new Table(fullDataTable);
            Table samples = new Table(sampleTable);
            tables[FullDataTable] = full;
            tables[SampleTable] = samples;

            int idColumn = Array.IndexOf(samples.header, "Sample ID");
            sampleIDs = samples.rows.ConvertAll(row => row[idColumn]).ToArray();

            // The sub-columns are those of the first sample, in header order.
            string firstSample = sampleIDs[0] + ".";
            foreach (string column in full.header)
            {
                if (column.StartsWith(firstSample))
                    subColumns.Add(column.Substring(firstSample.Length));
            }

            int name = Array.IndexOf(full.header, "Name");
            int chr = Array.IndexOf(full.header, "Chr");
            int position = Array.IndexOf(full.header, "Position");
            string[] strands = Enum.GetNames(typeof(LocusReportData.Strand));
            foreach (string[] row in full.rows)
            {
                string[] alleles = Array.ConvertAll(strands, strand => row[Array.IndexOf(full.header, strand)]);
                snps.Add(new LocusReportData(row[name], row[chr], int.Parse(row[position]), alleles));
            }
        }

        public int NumberOfSNPs
        {
            get { return snps.Count; }
        }

        public bool SNPIncluded(int snp)
        {
            return true;
        }

        public bool SampleIncluded(int sample)
        {
            return true;
        }

        public LocusReportData GetSNPData(int snp)
        {
            return snps[snp];
        }

        public SampleReportData GetSampleData(int sample)
        {
            return new SampleReportData(sampleIDs[sample]);
        }

        public GCReportElement GetElementForSNPAndSample(int sample, int snp)
        {
            return new GCReportElement((string)ColumnValue(FullDataTable, snp, sample, SubColIndex(FullDataTable, "GType")));
        }

        public IGenomeStudioTable GetTableInformation()
        {
            return this;
        }

        public IGenomeStudioTable GetSNPTableInformation()
        {
            return this;
        }

        public ISampleTable GetSampleTableInformation()
        {
            return this;
        }

        public void UpdateProgressMessage(string message)
        {
            Console.WriteLine(message);
        }

        public void UpdateProgressPercent(int percent)
        {
            Console.WriteLine(percent + "%");
        }

        public int NumberOfRows()
        {
            return sampleIDs.Length;
        }

        public int IndependentColumnIndex(string table, string column)
        {
            return Array.IndexOf(tables[table].header, column);
        }

        public object IndependentColumnValue(string table, int row, int column)
        {
            return tables[table].rows[row][column];
        }

        public string[] SuperColumnNames(string table)
        {
            return sampleIDs;
        }

        public int SuperColumnIndex(string table, string superColumn)
        {
            return Array.IndexOf(sampleIDs, superColumn);
        }

        public int SubColIndex(string table, string subColumn)
        {
            return subColumns.IndexOf(subColumn);
        }

        /// <summary>
        /// The sample's values for every SNP: string[] for GType, int[] for the raw values and
        /// float[] for the others.
        /// </summary>
        public object SubColumnValue(string table, int superColumn, int subColumn)
        {
            Array values = Array.CreateInstance(subColumnType(subColumn), snps.Count);
            for (int row = 0; row < snps.Count; row++)
                values.SetValue(ColumnValue(table, row, superColumn, subColumn), row);
            return values;
        }

        /// <summary>
        /// A blank float cell reads as NaN.
        /// </summary>
        public object ColumnValue(string table, int row, int superColumn, int subColumn)
        {
            Table full = tables[table];
            string text = full.rows[row][Array.IndexOf(full.header, sampleIDs[superColumn] + "." + subColumns[subColumn])];
            Type type = subColumnType(subColumn);
            if (type == typeof(float) && text.Length == 0)
                return float.NaN;
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private Type subColumnType(int subColumn)
        {
            string name = subColumns[subColumn];
            if (name == "GType")
                return typeof(string);
            return name.EndsWith(" Raw") ? typeof(int) : typeof(float);
        }
    }
}
