/*
 * Static key-value store shared across the whole process. SetValue replaces any earlier entry for
 * the key. GetValue returns default(T) when the key is missing or its value is null.
 */
namespace ACT46ModelImport
{
    using System.Collections.Generic;
    using System.Linq;

    public static class XmlNodeExportState
    {
        private static Dictionary<string, object> _values = new Dictionary<string, object>();

        public static void SetValue(string key, object value)
        {
            _values.Remove(key);
            _values.Add(key, value);
        }

        public static void Clear()
        {
            _values.Clear();
        }

        public static T GetValue<T>(string key)
        {
            KeyValuePair<string, object> kvp = _values.FirstOrDefault(i => i.Key == key);
            // A stored value of another type makes the cast throw InvalidCastException.
            return kvp.Value != null ? (T)kvp.Value : default(T);
        }
    }
}
