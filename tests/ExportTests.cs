/*
 * Checks the PKL export through SpectrumMillExtension. Each trace becomes one file named
 * run.scan.scan.charge.pkl, holding a tab-separated line of m/z, precursor intensity and charge,
 * then one mass and intensity line per peak.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SpectrumMillMsmsImporter;
using Xunit;

public class ExportTests
{
    static Dictionary<string, object> Trace(double[] masses, double[] intensities)
    {
        return new Dictionary<string, object>
        {
            ["runName"] = "Run 1", ["scanNumber"] = 1204, ["z"] = 2, ["mz"] = 523.7749,
            ["query"] = new { PrecursorIntensity = 15000.0 }, ["masses"] = masses, ["intensities"] = intensities,
        };
    }

    static string[] Export(Dictionary<string, object> trace)
    {
        // Each export gets a fresh folder, so the single-file assertion sees only this file.
        string folder = Directory.CreateTempSubdirectory().FullName;
        using (var writer = new SpectrumMillExtension().CreateWriter(folder))
            writer.Write(trace);
        Assert.Equal(new[] { Path.Combine(folder, "Run 1.1204.1204.2.pkl") }, Directory.GetFiles(folder));
        return File.ReadAllLines(Directory.GetFiles(folder)[0]);
    }

    [Fact]
    public void WritesOnePklFileInTheInvariantCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        // German culture would write 523,7749, so the expected lines prove the output ignores the
        // culture. The finally block restores the culture for other tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var lines = Export(Trace(new[] { 175.119, 262.151 }, new[] { 120.5, 80 }));
            Assert.Equal(new[] { "523.7749\t15000\t2", "175.119\t120.5", "262.151\t80" }, lines);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TraceIntensityComesFirstAndPeaksStopAtTheShorterArray()
    {
        var trace = Trace(new[] { 175.119, 262.151 }, new[] { 120.5 });
        // The trace's own precursorIntensity, 9876.5, wins over the query's 15000. With two masses
        // and one intensity, one peak line is written. The second export shows the query's value
        // used when the key is absent, and the extra intensity dropped.
        trace["precursorIntensity"] = 9876.5;
        Assert.Equal(new[] { "523.7749\t9876.5\t2", "175.119\t120.5" }, Export(trace));
        Assert.Equal(new[] { "523.7749\t15000\t2", "175.119\t120.5" }, Export(Trace(new[] { 175.119 }, new[] { 120.5, 80 })));
    }
}
