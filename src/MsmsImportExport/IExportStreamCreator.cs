/*
 * Gives a writable stream for each export file name that is asked for.
 */
using System.IO;

namespace MsmsImportExport
{
    public interface IExportStreamCreator
    {
        Stream CreateExportStream(string fileName);
    }
}
