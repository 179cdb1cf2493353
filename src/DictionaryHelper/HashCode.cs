/*
 * Immutable hash accumulator: Init starts at 17 and Append returns a new value equal to the
 * previous value times 31 plus the input, so Init().Append(5).Value is 532.
 */
using System;

namespace DictionaryHelper
{
    public struct HashCode
    {
        private readonly int m_value;

        private HashCode(int value) { m_value = value; }

        public int Value { get { return m_value; } }

        public static HashCode Init() { return new HashCode(17); }

        public HashCode Append(int add) { return new HashCode((m_value * 31) + add); }
    }
}
