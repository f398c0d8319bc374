// Stand-in for Unity Localization's LocalizedReference and LocalizedString, not the real package.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    [Serializable]
    public abstract class LocalizedReference
    {
        [SerializeField] private TableReference m_TableReference;
        [SerializeField] private TableEntryReference m_TableEntryReference;

        public TableReference TableReference { get => m_TableReference; set => m_TableReference = value; }
        public TableEntryReference TableEntryReference { get => m_TableEntryReference; set => m_TableEntryReference = value; }
        public bool IsEmpty => m_TableReference.IsEmpty || m_TableEntryReference.IsEmpty;

        public override string ToString() => $"{m_TableReference}/{m_TableEntryReference}";
    }

    // Text from the host's string tables with {name} filled from its local variables.
    [Serializable]
    public class LocalizedString : LocalizedReference, IVariable, IDictionary<string, IVariable>
    {
        public delegate void ChangeHandler(string value);

        private static readonly Regex s_Placeholder = new Regex(@"\{(\w+)\}");

        // Serialized as in Unity (a list of name/variable pairs), so clones and saves keep them.
        [Serializable]
        private class VariableNameValuePair
        {
            public string name;
            [SerializeReference] public IVariable variable;
        }

        [SerializeField] private List<VariableNameValuePair> m_LocalVariables = new List<VariableNameValuePair>();
        [NonSerialized] private ChangeHandler m_ChangeHandler;

        public LocalizedString() { }

        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            TableReference = tableReference;
            TableEntryReference = entryReference;
        }

        private List<VariableNameValuePair> Pairs => m_LocalVariables ??= new List<VariableNameValuePair>();
        private VariableNameValuePair Find(string name) => Pairs.Find(p => p.name == name);

        // As in Unity, a new subscriber gets the current text at once.
        public event ChangeHandler StringChanged
        {
            add
            {
                m_ChangeHandler += value;
                value?.Invoke(GetLocalizedString());
            }
            remove => m_ChangeHandler -= value;
        }

        // Sends the current text to the StringChanged subscribers; false when there are none.
        public bool RefreshString()
        {
            if (m_ChangeHandler == null) return false;
            m_ChangeHandler(GetLocalizedString());
            return true;
        }

        // The entry's text with {name} placeholders filled, or the entry key when there is no table or entry.
        public string GetLocalizedString()
        {
            if (!LocalizationSettings.TryGetEntry(TableReference.TableCollectionName, TableEntryReference.KeyText, out string text))
                return TableEntryReference.KeyText;
            // Every {name} made only of word characters is filled, whatever the entry, while Unity
            // runs Smart Format only on entries marked as smart and also handles nested and
            // formatted placeholders.
            return s_Placeholder.Replace(text, m =>
            {
                VariableNameValuePair pair = Find(m.Groups[1].Value);
                if (pair == null) return m.Value;
                object value = pair.variable?.GetSourceValue();
                // Numbers are always formatted with the invariant culture in this stub, while
                // Unity's Smart Format uses the selected locale's culture.
                return value is IFormattable f ? f.ToString(null, System.Globalization.CultureInfo.InvariantCulture) : value?.ToString() ?? "";
            });
        }

        public object GetSourceValue() => GetLocalizedString();

        public IVariable this[string name]
        {
            get => Find(name)?.variable ?? throw new KeyNotFoundException(name);
            set
            {
                // Adding a variable or changing its Value never refreshes the string in this stub,
                // while Unity's LocalizedString refreshes its subscribers when a variable that
                // reports changes is changed.
                VariableNameValuePair pair = Find(name);
                if (pair != null) pair.variable = value;
                else Pairs.Add(new VariableNameValuePair { name = name, variable = value });
            }
        }

        public ICollection<string> Keys => Pairs.ConvertAll(p => p.name);
        public ICollection<IVariable> Values => Pairs.ConvertAll(p => p.variable);
        public int Count => Pairs.Count;
        public bool IsReadOnly => false;

        public void Add(string name, IVariable variable)
        {
            if (ContainsKey(name)) throw new ArgumentException($"A variable named {name} already exists.");
            Pairs.Add(new VariableNameValuePair { name = name, variable = variable });
        }

        public void Add(KeyValuePair<string, IVariable> item) => Add(item.Key, item.Value);
        public bool Remove(string name) => Pairs.RemoveAll(p => p.name == name) > 0;
        public bool Remove(KeyValuePair<string, IVariable> item) => Contains(item) && Remove(item.Key);
        public void Clear() => Pairs.Clear();
        public bool ContainsKey(string name) => Find(name) != null;
        public bool Contains(KeyValuePair<string, IVariable> item) => Find(item.Key)?.variable == item.Value && ContainsKey(item.Key);
        public bool TryGetValue(string name, out IVariable value)
        {
            value = Find(name)?.variable;
            return ContainsKey(name);
        }

        public void CopyTo(KeyValuePair<string, IVariable>[] array, int arrayIndex)
        {
            foreach (var pair in this) array[arrayIndex++] = pair;
        }

        public IEnumerator<KeyValuePair<string, IVariable>> GetEnumerator()
        {
            foreach (VariableNameValuePair p in Pairs.ToArray()) yield return new KeyValuePair<string, IVariable>(p.name, p.variable);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
