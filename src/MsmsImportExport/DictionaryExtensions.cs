/*
 * Typed reads from the string-keyed dictionaries and objects the host passes. Each method casts
 * what it finds to T, either from a key or, by reflection, from a public property.
 */
using System.Collections.Generic;

namespace MsmsImportExport
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// A missing key throws KeyNotFoundException.
        /// </summary>
        public static T Get<T>(this IDictionary<string, object> dictionary, string key)
        {
            return (T)dictionary[key];
        }

        public static T Get<T>(this IDictionary<string, object> dictionary, string key, T defaultValue)
        {
            object value;
            // The default covers only an absent key. A stored int read as double still throws
            // InvalidCastException, because unboxing needs the exact type.
            return dictionary.TryGetValue(key, out value) ? (T)value : defaultValue;
        }

        /// <summary>
        /// Reads a public property by reflection.
        /// </summary>
        public static T GetProperty<T>(this object item, string propertyName)
        {
            return (T)item.GetType().GetProperty(propertyName).GetValue(item, null);
        }
    }
}
