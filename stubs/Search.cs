// Stand-in for the host's search assembly: the peptide and protein types of a search hit.
using System.Collections.Generic;

namespace Nonlinear.Lcms.Search
{
    public interface IProteinSequenceDatabase
    {
    }

    public class MassCharge
    {
        const double ProtonMass = 1.00727646688;

        public MassCharge(double mz, int charge)
        {
            MolecularMass = (mz - ProtonMass) * charge;
        }

        public double MolecularMass { get; }
    }

    public class Modification
    {
        public Modification(int position, string name)
        {
            Position = position;
            Name = name;
        }

        public int Position { get; }
        public string Name { get; }
    }

    public class PeptideInformation
    {
        public PeptideInformation(string sequence, IEnumerable<Modification> modifications, double mass)
        {
            Sequence = sequence;
            Modifications = modifications;
            Mass = mass;
        }

        public string Sequence { get; }
        public IEnumerable<Modification> Modifications { get; }
        public double Mass { get; }
    }

    public class ProteinInformation
    {
        public ProteinInformation(string accession, string description, double mass, string sequence, IProteinSequenceDatabase database)
        {
            Accession = accession;
            Description = description;
            Mass = mass;
        }

        public string Accession { get; }
        public string Description { get; }
        public double Mass { get; }
    }
}
