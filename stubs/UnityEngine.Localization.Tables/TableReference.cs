// Stand-in for Unity Localization's UnityEngine.Localization.Tables references, not the real package.
using System;

namespace UnityEngine.Localization.Tables
{
    [Serializable]
    public struct TableReference
    {
        [SerializeField] private string m_TableCollectionName;

        public string TableCollectionName => m_TableCollectionName;
        public bool IsEmpty => string.IsNullOrEmpty(m_TableCollectionName);

        /// <summary>
        /// Every string becomes a collection name in this stub, while Unity reads a string that
        /// starts with "GUID:" as a table GUID instead.
        /// </summary>
        public static implicit operator TableReference(string tableCollectionName) =>
            new TableReference { m_TableCollectionName = tableCollectionName };

        public override string ToString() => $"TableReference({m_TableCollectionName})";
    }

    [Serializable]
    public struct TableEntryReference
    {
        [SerializeField] private long m_KeyId;
        [SerializeField] private string m_Key;

        public long KeyId => m_KeyId;
        public string Key => m_Key;
        public bool IsEmpty => string.IsNullOrEmpty(m_Key) && m_KeyId == 0;

        public static implicit operator TableEntryReference(string key) => new TableEntryReference { m_Key = key };
        public static implicit operator TableEntryReference(long keyId) => new TableEntryReference { m_KeyId = keyId };

        // The text used to find the entry: the key, or the key id as text.
        public string KeyText => !string.IsNullOrEmpty(m_Key) ? m_Key : m_KeyId != 0 ? m_KeyId.ToString() : "";

        public override string ToString() => $"TableEntryReference({KeyText})";
    }
}
