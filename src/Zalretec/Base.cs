using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zalretec {
    public static class Base {
        /// <summary>
        /// Reads hash[key] as T: message values are strings ("12", "0.5", "true", an enum's name or number),
        /// MiniJSON tables give numbers. A missing key or a value that does not convert gives the default.
        /// </summary>
        public static T GetHashValue<T>(Hashtable hash, string key, T defaultValue) {
            object value = hash[key];
            if (value is T) {
                return (T)value;
            }
            if (value == null) {
                return defaultValue;
            }
            try {
                if (typeof(T).IsEnum) {
                    return (T)Enum.Parse(typeof(T), value.ToString(), true);
                }
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            } catch (Exception) {
                return defaultValue;
            }
        }

        /// <summary>Index of v in a, -1 when it is not there.</summary>
        public static int GetArrayIndex<T>(this T[] a, T v) {
            return Array.IndexOf(a, v);
        }

        public static T[] AddItemToArray<T>(T[] a, T item) {
            T[] result = new T[a.Length + 1];
            a.CopyTo(result, 0);
            result[a.Length] = item;
            return result;
        }

        public static T[] RemoveAtFromArray<T>(T[] a, int index) {
            List<T> list = new List<T>(a);
            list.RemoveAt(index);
            return list.ToArray();
        }

        /// <summary>A new list holding the items of a; empty for a null array.</summary>
        public static List<T> GetListFromArray<T>(T[] a) {
            return a == null ? new List<T>() : new List<T>(a);
        }

        /// <summary>"a,b,c" split on the separator; an empty or null text gives no items.</summary>
        public static string[] GetListFromString(string text, char separator) {
            return string.IsNullOrEmpty(text) ? new string[0] : text.Split(separator);
        }

        /// <summary>"key|1,key2|0" to a table of key to number (item and pair separators given); empty items are skipped.</summary>
        public static Dictionary<string, int> GetListFromString(string text, char itemSeparator, char pairSeparator) {
            Dictionary<string, int> result = new Dictionary<string, int>();
            foreach (string item in GetListFromString(text, itemSeparator)) {
                if (item.Length == 0) {
                    continue;
                }
                string[] pair = item.Split(pairSeparator);
                result[pair[0]] = int.Parse(pair[1], CultureInfo.InvariantCulture);
            }
            return result;
        }

        /// <summary>The table as one line of JSON-like text, "{key:value, ...}"; sorted by key when asked.</summary>
        public static string HashtableToString(Hashtable hash, bool sortByKey) {
            IEnumerable<DictionaryEntry> entries = hash.Cast<DictionaryEntry>();
            if (sortByKey) {
                entries = entries.OrderBy(e => e.Key.ToString(), StringComparer.Ordinal);
            }
            return "{" + string.Join(", ", entries.Select(e => e.Key + ":" + e.Value)) + "}";
        }

        /// <summary>
        /// Where target falls in the sorted levels, as Array.BinarySearch tells it: the index of an equal level,
        /// else the bitwise complement of the first level above it.
        /// </summary>
        public static int GetRangeIndexOfTarget(float[] levels, float target) {
            return Array.BinarySearch(levels, target);
        }
    }
}
