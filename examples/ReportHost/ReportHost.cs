// Plays the host's part for the DSF export report: loads a project exported as text tables,
// runs the report the way the host does when the user names a report file, and prints it.
// Usage: ReportHost <full data table> <sample table> <report file>
using System;
using System.IO;
using ElsaLin.Plugins;
using Illumina.GenomeStudio.Reports;

static class ReportHost
{
    [STAThread]
    static void Main(string[] args)
    {
        ReportProject project = new ReportProject(args[0], args[1], args[2]);
        DsfReportPlugin plugin = new DsfReportPlugin();
        Console.WriteLine(plugin.Name + " " + plugin.Version);
        plugin.GenerateReport(project);
        Console.Write(File.ReadAllText(args[2]));
    }
}
