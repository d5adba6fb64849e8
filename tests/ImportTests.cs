/*
 * Checks the Spectrum Mill reader on tab-separated text: a header naming the columns, then rows
 * that each give one hit per scan in the row's file name. The helpers build a one-row file from
 * defaults, render a hit as pipe-separated fields, and assert the exact InvalidOperationException
 * message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MsmsImportExport;
using SpectrumMillMsmsImporter;
using Xunit;

public class ImportTests
{
    const string Header = "filename\tsequence\tnext_aa\tprevious_aa\tmatched_parent_mass\taccession_number\tentry_name\tprotein_mw\tparent_charge\tscore\tvarMods\n";

    static List<TitledPeptideSearchHit> Read(string filename = "R.1.1.2", string sequence = "PEPTIDE", string previousAA = "(K)", string mass = "500",
        string accession = "P1", string proteinMass = "100", string charge = "2", string mods = "", string header = Header)
    {
        // The fields follow Header's order, with next_aa fixed at (L) and score at 1.
        string row = string.Join("\t", filename, sequence, "(L)", previousAA, mass, accession, "Protein", proteinMass, charge, "1", mods);
        return SpectrumMillReader.ReadHits(new StringReader(header + row)).ToList();
    }

    static string Describe(TitledPeptideSearchHit hit)
    {
        var modifications = hit.Peptide.Modifications.Select(m => m.Name + "@" + m.Position);
        return FormattableString.Invariant($"{hit.RunName}|{hit.ScanNumber}|{hit.Charge}|{hit.PreviousAA}|{hit.Peptide.Sequence}|{hit.NextAA}|{string.Join(" ", modifications)}|{hit.Score}|{hit.Protein.Accession}|{hit.Protein.Description}|{hit.Protein.Mass}");
    }

    static void Fails(string message, Func<object> read)
    {
        Assert.Equal(message, Assert.Throws<InvalidOperationException>(read).Message);
    }

    [Fact]
    public void ReadsOneHitPerScanFromTheFile()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, Header + "Run 1.1204.1204.2\tAEFmEVTK\t(L)\t(K)\t1046.5\t12345\tALBU_HUMAN\t69367.4\t2\t12.5\tOxidized M4\n"
            + "Run 1.1300.1310.3.pkl\tLVNEVTEFAK\t(T)\t-\t1149.6\tP02768\t\t\t3\t9.1\t\n");
        var hits = new SpectrumMillExtension().ReadHits(file).ToList();

        // In row 1, the lower-case m is upper-cased and named Oxidized at 4, the numeric accession
        // 12345 gains 'gi|', and (K) and (L) lose their brackets. In row 2, '-' gives a blank
        // residue, an empty protein mass gives -1, and 1300.1310 yields two hits.
        Assert.Equal(new[] { "Run 1|1204|2|K|AEFMEVTK|L|Oxidized@4|12.5|gi|12345|ALBU_HUMAN|69367.4", "Run 1|1300|3| |LVNEVTEFAK|T||9.1|P02768||-1",
            "Run 1|1310|3| |LVNEVTEFAK|T||9.1|P02768||-1" }, hits.Select(Describe));
        // This equals matched_parent_mass 1046.5 less one proton, 1.00727646688.
        Assert.Equal(1045.4927235, hits[0].Peptide.Mass, 6);
    }

    [Fact]
    public void ReadsFieldsByTheirRules()
    {
        // Charge '2.7' reads as 2, and the non-numeric accession A12 gets no 'gi|' prefix.
        Assert.Equal("R|1|2| |PEPTIDE|L||1|A12|Protein|-1", Describe(Read(previousAA: "-", accession: "A12", proteinMass: "", charge: "2.7").Single()));
    }

    [Fact]
    public void BadRowsAndColumnsFail()
    {
        // The name "bad" would fail on its own, so the missing column must be reported before any
        // row is parsed.
        Fails("Missing column 'varMods'", () => Read(filename: "bad", header: Header.Replace("varMods", "mods")));
        Fails("Missing peptide sequence on line 2", () => Read(sequence: ""));
        Fails("Missing accession number on line 2", () => Read(accession: ""));
        // The middle character of '5O0' is a letter O.
        Fails("Invalid numeric entry '5O0'", () => Read(mass: "5O0"));
    }

    [Fact]
    public void ReadsRunAndScansFromTheFileName()
    {
        var hits = Read(filename: "My.Run.1204.1210.2.pkl");
        Assert.Equal(new[] { "My.Run 1204", "My.Run 1210" }, hits.Select(hit => hit.RunName + " " + hit.ScanNumber));
        Fails("Invalid file name 'R.12x.1204.2'", () => Read(filename: "R.12x.1204.2"));
        Fails("Invalid file name '1204.1204.2'", () => Read(filename: "1204.1204.2"));
    }

    [Fact]
    public void NamesEachLowerCaseResidueByItsModification()
    {
        // Only the lower-case m and s get names, looked up by position. 'Phospho serine' spans two
        // words, and C2 is skipped because the C at position 2 is not lower-case.
        var hit = Read(sequence: "PEPmIDsK", mods: "Oxidized M4 Phospho serine S7 Unused C2").Single();
        Assert.Equal("Oxidized@4 Phospho serine@7", Describe(hit).Split('|')[6]);
        Fails("No modification for 'm' at position 4", () => Read(sequence: "PEPmIDE"));
    }
}
