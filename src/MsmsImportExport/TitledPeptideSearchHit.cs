/*
 * One search hit, tied to a spectrum by run name and scan number. It holds the protein, peptide,
 * score, charge and the residues before and after the peptide, all set once by the constructor.
 * The tests expect a blank ' ' residue where the file gives none.
 */
using Nonlinear.Lcms.Search;

namespace MsmsImportExport
{
    public class TitledPeptideSearchHit
    {
        public TitledPeptideSearchHit(ProteinInformation protein, PeptideInformation peptide, double score, string runName, int charge, int scanNumber, char previousAA, char nextAA)
        {
            Protein = protein;
            Peptide = peptide;
            Score = score;
            RunName = runName;
            Charge = charge;
            ScanNumber = scanNumber;
            PreviousAA = previousAA;
            NextAA = nextAA;
        }

        public ProteinInformation Protein { get; }
        public PeptideInformation Peptide { get; }
        public double Score { get; }
        public string RunName { get; }
        public int Charge { get; }
        public int ScanNumber { get; }
        public char PreviousAA { get; }
        public char NextAA { get; }
    }
}
