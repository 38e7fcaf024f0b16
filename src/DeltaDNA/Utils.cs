using System.Collections;
using System.Collections.Generic;

namespace DeltaDNA {
    internal static class Utils {

        // Helper method to convert HashTable to Dictionary.  No need for casting
        // hashtables either by this method because auto type inference
        public static Dictionary<K, V> HashtableToDictionary<K, V>(Hashtable table) {
            // A cast that doesn't match K or V throws InvalidCastException.
            Dictionary<K, V> dict = new Dictionary<K, V>();
            foreach(DictionaryEntry kvp in table) {
                dict.Add((K)kvp.Key, (V)kvp.Value);
            }
            return dict;
        }

        /// <summary>
        /// Passes a dictionary through unchanged, so callers can make the same call with either
        /// type.
        /// </summary>
        public static Dictionary<K, V> HashtableToDictionary<K, V>(Dictionary<K, V> dictionary) {
            return dictionary;
        }
    }
}
