// Plays the host: hands one MS/MS spectrum to the plug-in's writer, or prints the hits it reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SpectrumMillMsmsImporter;

// The invariant culture makes both the parsing of the arguments and the printing of doubles use
// '.' as the decimal mark on any machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var extension = new SpectrumMillExtension();
try
{
    // For export, args[1] is the folder and args 2 to 7 are the run name, scan, charge, m/z, query
    // intensity and trace intensity ('-' for none). From args[8] on, each peak is written
    // mass:intensity, such as 175.119:120.5. Otherwise args[1] is the results file to read.
    if (args[0] == "export")
    {
        var peaks = args.Skip(8).Select(peak => peak.Split(':').Select(double.Parse).ToArray()).ToList();
        var trace = new Dictionary<string, object>
        {
            ["runName"] = args[2],
            ["scanNumber"] = int.Parse(args[3]),
            ["z"] = int.Parse(args[4]),
            ["mz"] = double.Parse(args[5]),
            ["query"] = new { PrecursorIntensity = double.Parse(args[6]) },
            ["masses"] = peaks.Select(peak => peak[0]).ToArray(),
            ["intensities"] = peaks.Select(peak => peak[1]).ToArray(),
        };
        if (args[7] != "-")
            trace["precursorIntensity"] = double.Parse(args[7]);
        // File.Create in the stream creator makes no folders, so the folder has to exist first.
        Directory.CreateDirectory(args[1]);
        using (var writer = extension.CreateWriter(args[1]))
            writer.Write(trace);
        Console.WriteLine(Path.Combine(args[1], PklWriter.FileName(trace)));
    }
    else
    {
        foreach (var hit in extension.ReadHits(args[1]))
        {
            var modifications = hit.Peptide.Modifications.Select(modification => modification.Name + "@" + modification.Position);
            Console.WriteLine(string.Join("\t", hit.RunName, hit.ScanNumber, hit.Charge, hit.PreviousAA, hit.Peptide.Sequence, hit.NextAA,
                string.Join(" ", modifications), hit.Peptide.Mass, hit.Score, hit.Protein.Accession, hit.Protein.Description, hit.Protein.Mass));
        }
    }
    return 0;
}
catch (InvalidOperationException e)
{
    // Only InvalidOperationException, which FilenameParser and ModificationParser throw for bad
    // input, becomes a message and exit code 1. Any other exception propagates.
    Console.Error.WriteLine(e.Message);
    return 1;
}
