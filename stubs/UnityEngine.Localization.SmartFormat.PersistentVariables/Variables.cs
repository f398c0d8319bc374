// Stand-in for Unity Localization's smart-string persistent variables, not the real package.
using System;

namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    public interface IVariable
    {
        object GetSourceValue();
    }

    [Serializable]
    public class Variable<T> : IVariable
    {
        [SerializeField] private T m_Value;

        /// <summary>
        /// Setting Value raises no change event in this stub, unlike Unity's Variable&lt;T&gt;,
        /// which fires ValueChanged.
        /// </summary>
        public T Value { get => m_Value; set => m_Value = value; }

        public object GetSourceValue() => m_Value;
        public override string ToString() => m_Value?.ToString();
    }

    [Serializable]
    public class IntVariable : Variable<int>
    {
    }
}
