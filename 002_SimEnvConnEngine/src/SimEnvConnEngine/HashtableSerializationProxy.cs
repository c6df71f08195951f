using System;
using System.Collections;

namespace SimEnvConnEngine
{
    /// <summary>
    /// Holds a Hashtable so that XmlSerializer can write it (a collection of DictionaryEntry with
    /// Add and an index) and BinaryFormatter keeps it as it is in replay files.
    /// </summary>
    [Serializable]
    public class HashtableSerializationProxy : ICollection
    {
        public Hashtable _hashTable;

        public HashtableSerializationProxy() : this(new Hashtable()) { }

        public HashtableSerializationProxy(Hashtable hashTable) => _hashTable = hashTable;

        public DictionaryEntry this[int index]
        {
            get
            {
                foreach (DictionaryEntry entry in _hashTable)
                    if (index-- == 0) return entry;
                throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        /// <summary>Adds or replaces the entry under its key.</summary>
        public void Add(DictionaryEntry entry) => _hashTable[entry.Key] = entry.Value;

        public int Count => _hashTable.Count;

        public bool IsSynchronized => _hashTable.IsSynchronized;

        public object SyncRoot => _hashTable.SyncRoot;

        public void CopyTo(Array array, int index) => _hashTable.CopyTo(array, index);

        public IEnumerator GetEnumerator() => _hashTable.GetEnumerator();
    }
}
