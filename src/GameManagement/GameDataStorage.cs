/*
 * Defines a holder for coin, progress and level counters, and a serializable generic key/value
 * struct with settable properties. GameSave uses that struct to store its input bindings.
 */
using System;
using Soccer.Helpers;

namespace Soccer.GameManagement
{
    public class LocalData
    {
        public int CoinsTotal = 0;
        public int CoinsCollected=0;
        public float PercentComplete = 0;
        public float Level = 0;
    }

    [Serializable]
    public struct KeyValuePair2<K, V>
    {
        public K Key { get; set; }
        public  V Value { get; set; }

        /// <summary>
        /// Chaining to this() zero-initializes the struct first, which lets the constructor assign
        /// the auto-properties through their setters.
        /// </summary>
        public KeyValuePair2(K k, V v) : this()
        {
            Key = k;
            Value = v;
        }
    }
}
