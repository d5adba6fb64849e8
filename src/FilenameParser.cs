/*
 * Splits a name at its periods, with or without a trailing .pkl. The last three fields must be
 * unsigned integers (first scan, last scan and charge), and the fields before them, joined again
 * with periods, form the run name. Any other name throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SpectrumMillMsmsImporter
{
    /// <summary>
    /// Reads a name that PklWriter.FileName gives, with or without ".pkl": RUN.FIRST.LAST.CHARGE.
    /// </summary>
    class FilenameParser
    {
        public FilenameParser(string fileName)
        {
            string name = fileName.EndsWith(".pkl", StringComparison.Ordinal) ? fileName.Substring(0, fileName.Length - 4) : fileName;
            string[] fields = name.Split('.');
            int n = fields.Length;
            int first, last, charge;
            if (n < 4 || !Integer(fields[n - 3], out first) || !Integer(fields[n - 2], out last) || !Integer(fields[n - 1], out charge))
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Invalid file name '{0}'", fileName));
            // A run name may hold periods.
            RunName = string.Join(".", fields, 0, n - 3);
            // 'My.Run.1204.1210.2' gives run 'My.Run' and only the two scans 1204 and 1210, not
            // the scans between them. 'R.1.1.2' gives the single scan 1.
            ScanNumbers = first == last ? new[] { first } : new[] { first, last };
        }

        public string RunName { get; }

        public IEnumerable<int> ScanNumbers { get; }

        static bool Integer(string text, out int value)
        {
            // NumberStyles.None rejects signs, spaces and decimals, so '-1' and '12x' both fail.
            return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value);
        }
    }
}
