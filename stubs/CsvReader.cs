// Stand-in for the host's CSV parser; CsvHelper does the parsing.
using System;
using System.Globalization;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;

namespace Nonlinear.Atlanta.CsvParse
{
    public class CsvReader : IDisposable
    {
        readonly CsvParser parser;
        readonly string[] headers = new string[0];

        public CsvReader(TextReader textReader, bool hasHeaders, char delimiter)
        {
            // No quoting: a '"' in a field is kept as text.
            var configuration = new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = delimiter.ToString(), Mode = CsvMode.NoEscape };
            parser = new CsvParser(textReader, configuration);
            if (hasHeaders && parser.Read())
                headers = parser.Record;
        }

        // 0 for the first row after the header.
        public long CurrentRecordIndex { get; private set; } = -1;

        public string this[int field]
        {
            get { return parser[field]; }
        }

        public int GetFieldIndex(string header)
        {
            return Array.IndexOf(headers, header);
        }

        public bool ReadNextRecord()
        {
            if (!parser.Read())
                return false;
            CurrentRecordIndex++;
            return true;
        }

        public void Dispose()
        {
            parser.Dispose();
        }
    }
}
