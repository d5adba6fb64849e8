using System.Collections.Generic;
using System.IO;
using MsmsImportExport;
using Nonlinear.Extensibility;

namespace SpectrumMillMsmsImporter
{
    /// <summary>
    /// The class the host calls: export to PKL files and import of Spectrum Mill results.
    /// </summary>
    public class SpectrumMillExtension
    {
        public IExtensibilityDataWriter CreateWriter(string folder)
        {
            return new PklWriter(new FolderExportStreamCreator(folder));
        }

        public IEnumerable<TitledPeptideSearchHit> ReadHits(string fileName)
        {
            return SpectrumMillReader.ReadHits(File.OpenText(fileName));
        }
    }
}
