/*
 * Writes one MS/MS spectrum, supplied as a dictionary of named values, to its own PKL text stream
 * taken from the injected stream creator. Write names the stream with FileName, then writes a
 * tab-separated precursor line followed by one mass and intensity line per peak. All numbers are
 * formatted with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MsmsImportExport;
using Nonlinear.Extensibility;

namespace SpectrumMillMsmsImporter
{
    public class PklWriter : IExtensibilityDataWriter
    {
        readonly IExportStreamCreator fileCreator;

        public PklWriter(IExportStreamCreator fileCreator)
        {
            this.fileCreator = fileCreator;
        }
        ~PklWriter()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Write(IDictionary<string, object> msmsTrace)
        {
            using (var stream = fileCreator.CreateExportStream(FileName(msmsTrace)))
            using (var streamWriter = new StreamWriter(stream))
            {
                double mz = msmsTrace.Get<double>("mz");
                int charge = msmsTrace.Get<int>("z");
                object query = msmsTrace.Get<object>("query");
                // NaN is the fallback handed to Get, and a NaN result makes the intensity come
                // from the PrecursorIntensity property of the query object instead.
                double precursorIntensity = msmsTrace.Get<double>("precursorIntensity", Double.NaN);
                if (Double.IsNaN(precursorIntensity))
                    precursorIntensity = query.GetProperty<double>("PrecursorIntensity");

                streamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}", mz, precursorIntensity, charge));
                // Masses and intensities are walked in step, and output stops at the end of the
                // shorter sequence, so any extra values in the longer one are dropped.
                using (var masses = msmsTrace.Get<IEnumerable<double>>("masses").GetEnumerator())
                using (var intensities = msmsTrace.Get<IEnumerable<double>>("intensities").GetEnumerator())
                    while (masses.MoveNext() && intensities.MoveNext())
                        streamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}\t{1}", masses.Current, intensities.Current));
            }
        }

        public static string FileName(IDictionary<string, object> msmsTrace)
        {
            var runName = msmsTrace.Get<string>("runName");
            var scanNumber = msmsTrace.Get<int>("scanNumber");
            var charge = msmsTrace.Get<int>("z");

            // The scan number appears twice, so run run1, scan 42 and charge 2 give
            // run1.42.42.2.pkl.
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{1}.{2}.pkl", runName, scanNumber, charge);
        }
    }
}
