using System;
using System.Collections.Generic;
using System.Globalization;
using Nonlinear.Lcms.Search;

namespace SpectrumMillMsmsImporter
{
    /// <summary>
    /// Reads the varMods column: space-separated modifications, each its name (one or more words)
    /// then its residue letter and 1-based position, e.g. "Oxidized M4 Phosphorylated S7".
    /// </summary>
    class ModificationParser
    {
        readonly Dictionary<int, string> names = new Dictionary<int, string>();

        public ModificationParser(string text)
        {
            var words = new List<string>();
            foreach (string word in text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int position;
                if (word.Length > 1 && char.IsLetter(word[0]) && int.TryParse(word.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out position))
                {
                    names[position] = string.Join(" ", words);
                    words.Clear();
                }
                else
                    words.Add(word);
            }
        }

        /// <summary>
        /// One modification for each lower-case residue of the sequence as written.
        /// </summary>
        public IList<Modification> Modifications(string sequence)
        {
            var result = new List<Modification>();
            for (int position = 1; position <= sequence.Length; position++)
            {
                char residue = sequence[position - 1];
                if (!char.IsLower(residue))
                    continue;
                string name;
                if (!names.TryGetValue(position, out name))
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "No modification for '{0}' at position {1}", residue, position));
                result.Add(new Modification(position, name));
            }
            return result;
        }
    }
}
