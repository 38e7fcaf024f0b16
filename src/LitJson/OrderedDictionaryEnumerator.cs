/*
 * Adapts a generic enumerator of string-to-JsonData pairs to the non-generic IDictionaryEnumerator
 * interface. MoveNext and Reset go straight to the wrapped enumerator, and each property reads its
 * Current again on every access.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using DradaVel;
using Fibers;

using LitJson;

namespace LitJson
{
    // Buffer for enumerating over a JsonData object
    internal class OrderedDictionaryEnumerator : IEnumerator, IDictionaryEnumerator
    {
        IEnumerator<KeyValuePair<string, JsonData>> list_enumerator;

        public OrderedDictionaryEnumerator (IEnumerator<KeyValuePair<string, JsonData>> enumerator)
        {
            list_enumerator = enumerator;
        }

        public bool MoveNext ()
        {
            return list_enumerator.MoveNext ();
        }

        public void Reset ()
        {
            list_enumerator.Reset ();            
        }

        public object Current {
            // Returns the DictionaryEntry struct as object, so each read boxes a new copy.
            get { return Entry; }
        }

        public DictionaryEntry Entry {
            get {
                // Entry, Key and Value all depend on the wrapped Current, so they mean something
                // only after MoveNext has returned true.
                KeyValuePair<string, JsonData> curr = list_enumerator.Current;
                return new DictionaryEntry (curr.Key, curr.Value);
            }
        }

        public object Key {
            get { return list_enumerator.Current.Key; }
        }

        public object Value {
            get { return list_enumerator.Current.Value; }
        }
    }
}
