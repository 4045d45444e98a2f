// Stand-in for the genotyping host's report interface (Illumina.GenomeStudio.Reports), which
// belongs to the host program and can't be had here. It holds only the types and members that
// the report plug-in calls; ReportProject.cs beside it answers them from exported text tables.
namespace Illumina.GenomeStudio.Reports
{
    /// <summary>
    /// Base class of a report the host lists by Name and runs through GenerateReport.
    /// </summary>
    public abstract class ReportPlugin
    {
        public abstract string Author { get; }
        public abstract string Company { get; }
        public abstract string CreateDate { get; }
        public abstract string Description { get; }
        public abstract string Name { get; }
        public abstract string Url { get; }
        public abstract string Version { get; }

        public abstract void GenerateReport(IReportInformation reportData);
    }

    /// <summary>
    /// The project a report runs on, and the report file the user named.
    /// </summary>
    public interface IReportInformation
    {
        string Filename { get; }
        int NumberOfSNPs { get; }
        bool SNPIncluded(int snp);
        bool SampleIncluded(int sample);
        LocusReportData GetSNPData(int snp);
        SampleReportData GetSampleData(int sample);
        GCReportElement GetElementForSNPAndSample(int sample, int snp);
        IGenomeStudioTable GetTableInformation();
        IGenomeStudioTable GetSNPTableInformation();
        ISampleTable GetSampleTableInformation();
        void UpdateProgressMessage(string message);
        void UpdateProgressPercent(int percent);
    }

    /// <summary>
    /// The host's tables by name. Independent columns hold one value a row; a super column (one
    /// a sample) holds a value a row for each of its sub-columns.
    /// </summary>
    public interface IGenomeStudioTable
    {
        int IndependentColumnIndex(string table, string column);
        object IndependentColumnValue(string table, int row, int column);
        string[] SuperColumnNames(string table);
        int SuperColumnIndex(string table, string superColumn);
        int SubColIndex(string table, string subColumn);
        object SubColumnValue(string table, int superColumn, int subColumn);
        object ColumnValue(string table, int row, int superColumn, int subColumn);
    }

    public interface ISampleTable
    {
        int NumberOfRows();
    }

    /// <summary>
    /// One SNP: its name, place and the alleles it has on each strand.
    /// </summary>
    public class LocusReportData
    {
        public enum Strand { Top, Forward, Design }

        public readonly string Name;
        public readonly string Chromosome;
        public readonly int ChromosomePosition;
        private readonly string[] strandAlleles;

        /// <param name="strandAlleles">The A and B alleles on each strand, in Strand order, for example "AG".</param>
        public LocusReportData(string name, string chromosome, int chromosomePosition, string[] strandAlleles)
        {
            Name = name;
            Chromosome = chromosome;
            ChromosomePosition = chromosomePosition;
            this.strandAlleles = strandAlleles;
        }

        /// <summary>
        /// Spells an A/B call in the strand's alleles: with alleles "AG", "AB" gives "AG" and "BB"
        /// gives "GG". Other letters are kept.
        /// </summary>
        public string GetGenotypeForStrand(string call, Strand strand)
        {
            string alleles = strandAlleles[(int)strand];
            char[] spelled = call.ToCharArray();
            for (int i = 0; i < spelled.Length; i++)
            {
                if (spelled[i] == 'A' || spelled[i] == 'B')
                    spelled[i] = alleles[spelled[i] - 'A'];
            }
            return new string(spelled);
        }
    }

    public class GCReportElement
    {
        public readonly string Genotype;

        public GCReportElement(string genotype)
        {
            Genotype = genotype;
        }
    }

    public class SampleReportData
    {
        public readonly string SampleID;

        public SampleReportData(string sampleID)
        {
            SampleID = sampleID;
        }
    }
}
