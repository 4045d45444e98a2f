/*
 * Runs DsfReportPlugin on the example project as the host would. Dialogs answers its options form
 * and any browser or message box it opens. The tests then check the DSF files written beside the
 * report file and the text left in the report. Each test has its own temp folder, deleted in
 * Dispose, and each kind of data lands in proj_Kind.dsf.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElsaLin.Plugins;
using Illumina.GenomeStudio.Reports;
using Xunit;

public class DsfReportPluginTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance, and so a new folder, for each test.
    /// </summary>
    private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    private string report
    {
        get { return Path.Combine(folder, "proj.csv"); }
    }

    /// <summary>
    /// Runs the report on the example project as the host does, the dialogs answered by the steps.
    /// </summary>
    private void export(string fullDataTable, params Action<Form>[] steps)
    {
        // Only the full data table varies, so a test can feed in an altered copy of it.
        ReportProject project = new ReportProject(fullDataTable, "SampleTable.txt", report);
        Dialogs.Answer(() => new DsfReportPlugin().GenerateReport(project), steps);
    }

    /// <summary>
    /// A written DSF file's lines after the dataset line, whose name holds the folder.
    /// </summary>
    private string[] dsf(string kind)
    {
        // Skipping the dataset line makes index 0 the meta line.
        return File.ReadAllLines(Path.Combine(folder, "proj_" + kind + ".dsf")).Skip(1).ToArray();
    }

    private static Action<Form> tick(params string[] checks)
    {
        return options =>
        {
            foreach (string check in checks)
                Dialogs.Find<CheckBox>(options, check).Checked = true;
            Dialogs.Press(options, "okButton");
        };
    }

    /// <summary>
    /// Check box names for the float kinds, in the order of kinds after Genotype, which needs no
    /// box.
    /// </summary>
    private static readonly string[] floatKinds = { "logRCheck", "bAlleleCheck", "cnvCheck", "xyCheck", "xyRawCheck" };

    private static readonly string[] kinds = { "Genotype", "LogR", "BAllele", "CNV", "XY", "XYRaw" };

    /// <summary>
    /// The fields of each line that holds a column: its kind, name and values.
    /// </summary>
    private static string[][] columns(string[] lines)
    {
        // Drops the meta, labels, markermap, aux and end lines.
        return lines.Select(line => line.Split('\t')).Where(fields => new[] { "str4", "float", "int" }.Contains(fields[0])).ToArray();
    }

    [Fact]
    public void ExportsGenotypesAndSamplesByDefault()
    {
        string shown = null;
        export("FullDataTable.txt", options =>
        {
            shown = Dialogs.Find<TextBox>(options, "samplesText").Text + " | " + Dialogs.Find<TextBox>(options, "chromoTextBox").Text;
            Dialogs.Press(options, "okButton");
        });

        // Chromosomes are listed 1, 2, 10, X in numeric order, each followed by a comma and a
        // space.
        Assert.Equal("3 samples. 1 males. 1 females. 1 unknown | 1, 2, 10, X, ", shown);
        // Markers are labelled in the markermap's order, by chromosome and then position, and
        // three aux lines give the alleles on each strand.
        Assert.Equal(new[] {
            "meta\tIlluminaExportVersion\t4",
            "labels\tMarkers\trs5\trs3\trs4\trs1\trs2\trs10",
            "str4\tSample1\tB_B\tA_B\tA_A\tA_B\tB_B\tA_A",
            "str4\tSample2\tA_A\tB_B\tA_B\t?_?\tA_A\tA_B",
            "str4\tSample3\t?_?\tA_A\tB_B\tA_A\tA_B\tB_B",
            "markermap\tIllumina MM 6 Markers\t2\t1:1000\t1:2000\t2:100\t2:300\t10:100\tX:5000",
            "aux\tTop Strand\t[A/C]\t[T/C]\t[A/G]\t[A/C]\t[A/G]\t[A/G]",
            "aux\tForward Strand\t[A/C]\t[A/G]\t[T/C]\t[T/G]\t[A/G]\t[T/C]",
            "aux\tDesign Strand\t[T/G]\t[A/G]\t[A/G]\t[T/G]\t[T/C]\t[A/G]",
            "end",
        }, dsf("Genotype"));
        // Gender goes out as a str4 column, with ? for the unknown sample.
        Assert.Equal(new[] {
            "meta\tIlluminaExportVersion\t4",
            "labels\tSamples\tSample1\tSample2\tSample3",
            "str4\tGender\tM\tF\t?",
            "end",
        }, dsf("Samples"));
        Assert.StartsWith("Successfully exported 6 markers and 3 samples to " + Path.Combine(folder, "proj_Genotype.dsf"), File.ReadAllText(report));
    }

    [Fact]
    public void ExportsFloatAndIntensityKinds()
    {
        export("FullDataTable.txt", tick(floatKinds));

        // Index 3 is Sample2's line; its ? comes from a blank cell, which ReportProject reads as
        // NaN.
        Assert.Equal("float\tSample2\t-0.15\t?\t0.24\t-0.19\t0.22\t0.3", dsf("LogR")[3]);
        Assert.Equal("float\tSample1\t0.5\t0.1\t0.8\t0.7\t0.4\t0", dsf("BAllele")[2]);
        Assert.Equal("float\tSample3\t3\t1\t2\t3\t0\t0", dsf("CNV")[4]);
        // Each sample has two XY lines, so after meta and labels these two are Sample1's pair.
        Assert.Equal(new[] {
            "float\tSample1\t0.55\t0.53\t0.54\t0.51\t0.52\t0.6",
            "float\tSample1\t0.25\t0.23\t0.24\t0.21\t0.22\t0.3",
        }, dsf("XY").Skip(2).Take(2));
        // Skip(6) passes meta, labels and two pairs, landing on Sample3. ReportProject types "
        // Raw" sub-columns as int, hence the int lines.
        Assert.Equal(new[] {
            "int\tSample3\t5020\t3020\t4020\t1020\t2020\t10020",
            "int\tSample3\t10020\t6020\t8020\t2020\t4020\t20020",
        }, dsf("XYRaw").Skip(6).Take(2));
    }

    [Fact]
    public void ExportsOnlyThePickedChromosomes()
    {
        string listed = null;
        export("FullDataTable.txt", options =>
        {
            // The browser is a second modal form opened while this step runs. The next step
            // answers it, and the box then shows the picked list.
            Dialogs.Press(options, "pickChromoButton");
            listed = Dialogs.Find<TextBox>(options, "chromoTextBox").Text;
            tick(floatKinds)(options);
        }, browser =>
        {
            Dialogs.Press(browser, "unCheckAllButton");
            // The browser's check boxes are named by chromosome.
            Dialogs.Find<CheckBox>(browser, "2").Checked = true;
            Dialogs.Press(browser, "okButton");
        });
        string[][] picked = kinds.Select(dsf).ToArray();

        // The second export, with no pick, overwrites the same six files for comparison.
        export("FullDataTable.txt", tick(floatKinds));
        string[][] all = kinds.Select(dsf).ToArray();

        Assert.Equal("2, ", listed);
        // A column line's first two fields are kind and name, so row n sits in field n + 2 and
        // rows 2 and 3 are fields 4 and 5.
        for (int file = 0; file < kinds.Length; file++)
        {
            Assert.Equal("labels\tMarkers\trs4\trs1", picked[file][1]);
            Assert.Contains("\t2\t2:100\t2:300", picked[file].Single(line => line.StartsWith("markermap")));
            // Each column holds the values that chromosome 2's markers, rows 2 and 3, have in the
            // whole export.
            Assert.Equal(columns(all[file]).Select(fields => fields.Take(2).Concat(fields.Skip(4).Take(2))), columns(picked[file]));
        }
    }

    [Fact]
    public void CancelWritesNoFile()
    {
        export("FullDataTable.txt", options => Dialogs.Press(options, "cancelButton"));

        Assert.Equal(new[] { "proj.csv" }, Directory.GetFiles(folder).Select(Path.GetFileName));
        // Trim ignores any line break around the message.
        Assert.Equal("Export Cancelled by User", File.ReadAllText(report).Trim());
    }

    [Fact]
    public void AnUnsupportedCallStopsAndDeletesEveryFile()
    {
        string data = Path.Combine(folder, "data.txt");
        // Every tab-bounded NC cell becomes A-, a call the plug-in rejects.
        File.WriteAllText(data, File.ReadAllText("FullDataTable.txt").Replace("\tNC\t", "\tA-\t"));
        // The second step closes the message box that the failure shows.
        export(data, tick("logRCheck"), messageBox => messageBox.Close());

        // Only the input copy and the report remain, so no DSF file of any kind is left.
        Assert.Equal(new[] { "data.txt", "proj.csv" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name));
        Assert.Contains("An unsupported genotype was found: (A-)", File.ReadAllText(report));
    }
}
