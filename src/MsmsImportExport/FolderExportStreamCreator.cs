using System.IO;

namespace MsmsImportExport
{
    /// <summary>
    /// Creates each named file in one folder.
    /// </summary>
    public class FolderExportStreamCreator : IExportStreamCreator
    {
        readonly string folder;

        public FolderExportStreamCreator(string folder)
        {
            this.folder = folder;
        }

        public Stream CreateExportStream(string fileName)
        {
            return File.Create(Path.Combine(folder, fileName));
        }
    }
}
