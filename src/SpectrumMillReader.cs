/*
 * Turns a tab-separated search-result table with a header row into peptide search hits. ReadHits
 * owns one reader for the whole enumeration. The constructor resolves every required column index,
 * and then each MoveNext parses one record and sets Current to one hit per scan number taken from
 * the file-name column. Bad numbers, missing columns and empty required fields all surface as
 * InvalidOperationException.
 */
using MsmsImportExport;
using Nonlinear.Atlanta.CsvParse;
using Nonlinear.Lcms.Search;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SpectrumMillMsmsImporter
{
    public class SpectrumMillReader : IDisposable
    {
        readonly CsvReader csvReader;
        readonly int fileNameColumn;
        readonly int sequenceColumn;
        readonly int nextAAColumn;
        readonly int previousAAColumn;
        readonly int peptideMassColumn;
        readonly int accessionColumn;
        readonly int descriptionColumn;
        readonly int proteinMassColumn;
        readonly int chargeColumn;
        readonly int scoreColumn;
        readonly int modificationColumn;

        /// <summary>
        /// Because this is an iterator, the header checks run only when enumeration starts, and the
        /// reader is disposed when enumeration finishes or is abandoned. Each record's hits are
        /// fully yielded before the next record is read.
        /// </summary>
        public static IEnumerable<TitledPeptideSearchHit> ReadHits(TextReader textReader)
        {
            using (var reader = new SpectrumMillReader(textReader))
                while (reader.MoveNext())
                    foreach (var hit in reader.Current)
                        yield return hit;
        }

        SpectrumMillReader(TextReader textReader)
        {
            csvReader = new CsvReader(textReader, true, '\t');
            // Each of the eleven headers is looked up once here, so a table missing any of them
            // fails before any record is parsed.
            fileNameColumn = RequiredColumn("filename");
            sequenceColumn = RequiredColumn("sequence");
            nextAAColumn = RequiredColumn("next_aa");
            previousAAColumn = RequiredColumn("previous_aa");
            peptideMassColumn = RequiredColumn("matched_parent_mass");
            accessionColumn = RequiredColumn("accession_number");
            descriptionColumn = RequiredColumn("entry_name");
            proteinMassColumn = RequiredColumn("protein_mw");
            chargeColumn = RequiredColumn("parent_charge");
            scoreColumn = RequiredColumn("score");
            modificationColumn = RequiredColumn("varMods");
        }
        int RequiredColumn(string columnHeader)
        {
            int index = csvReader.GetFieldIndex(columnHeader);
            if (index < 0)
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Missing column '{0}'", columnHeader));
            return index;
        }
        ~SpectrumMillReader()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the explicit Dispose path releases the CSV reader, and the finalizer path leaves it
        /// alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                csvReader.Dispose();
        }

        /// <summary>
        /// MoveNext builds this as a lazy sequence, and every hit in it shares the same protein and
        /// peptide objects.
        /// </summary>
        IEnumerable<TitledPeptideSearchHit> Current { get; set; }

        bool MoveNext()
        {
            bool result = csvReader.ReadNextRecord();
            if (result)
            {
                FilenameParser filenameParser = new FilenameParser(csvReader[fileNameColumn]);
                string sequence = ReadRequiredField("peptide sequence", sequenceColumn);
                char nextAA = AminoAcid(csvReader[nextAAColumn]);
                char previousAA = AminoAcid(csvReader[previousAAColumn]);
                double matchedPeptideMass = Parse(csvReader[peptideMassColumn]);
                string accessionNumber = ReadRequiredField("accession number", accessionColumn);
                string description = csvReader[descriptionColumn];
                string proteinMassText = csvReader[proteinMassColumn];
                // An empty protein mass cell becomes -1 rather than failing, while the other
                // numeric cells must parse.
                double proteinMass = String.IsNullOrEmpty(proteinMassText) ? -1 : Parse(proteinMassText);
                // Charge is parsed as a double and truncated, so a cell such as 2.0 gives 2.
                int charge = (int)Parse(csvReader[chargeColumn]);
                double score = Parse(csvReader[scoreColumn]);
                string modificationText = csvReader[modificationColumn];

                ModificationParser modificationParser = new ModificationParser(modificationText);
                MassCharge matchedParentMassCharge = new MassCharge(matchedPeptideMass, 1);
                // The peptide gets the upper-cased sequence, while the modifications are resolved
                // against the sequence as read.
                PeptideInformation peptide = new PeptideInformation(sequence.ToUpper(CultureInfo.InvariantCulture), modificationParser.Modifications(sequence), matchedParentMassCharge.MolecularMass);
                ProteinInformation protein = new ProteinInformation(Accession(accessionNumber), description, proteinMass, null, null);
                string runName = filenameParser.RunName;
                // The Select runs only when Current is enumerated and yields one hit per scan
                // number from the file-name parser.
                Current = filenameParser.ScanNumbers
                   .Select(scan => new TitledPeptideSearchHit(protein, peptide, score, runName, charge, scan, previousAA, nextAA));
            }
            return result;
        }
        string ReadRequiredField(string userPresentableFieldName, int fieldIndex)
        {
            var result = csvReader[fieldIndex];
            if (String.IsNullOrEmpty(result))
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Missing {0} on line {1}", userPresentableFieldName, csvReader.CurrentRecordIndex + 2));
            return result;
        }
        static string Accession(string text)
        {
            string accession = text;
            // A purely numeric accession gets a gi| prefix, so 12345 becomes gi|12345, while
            // P12345 is kept as is. Empty input never reaches here because ReadRequiredField
            // rejects it.
            if (text.All(char.IsNumber))
                accession = String.Format(CultureInfo.InvariantCulture, "gi|{0}", text);
            return accession;
        }
        static double Parse(string text)
        {
            // Overflow and format errors are rewrapped so that callers see one exception type
            // carrying the offending text.
            try
            {
                return Double.Parse(text, CultureInfo.InvariantCulture);
            }
            catch (OverflowException)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "Invalid numeric entry '{0}'", text));
            }
            catch (FormatException)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "Invalid numeric entry '{0}'", text));
            }
        }
        static char AminoAcid(string text)
        {
            // Parentheses are stripped and a dash becomes a space, so (K) gives K, while both -
            // and an empty cell give a space.
            string residue = text.Replace("(", String.Empty).Replace(")", String.Empty).Replace('-', ' ');
            if (String.IsNullOrEmpty(residue))
                residue = " ";
            return residue[0];
        }
    }
}
