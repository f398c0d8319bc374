// Stand-in for Unity's UnityEngine.Rendering volume framework (keeps values, no post-processing), not the real package.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class Volume : MonoBehaviour
    {
        [SerializeField] private VolumeProfile m_Profile;

        /// <summary>
        /// The stored asset itself is returned in this stub, while Unity's profile getter makes a
        /// per-volume copy of the shared profile on first read.
        /// </summary>
        public VolumeProfile profile { get => m_Profile; set => m_Profile = value; }
    }

    public sealed class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
            {
                if (c is T t) { component = t; return true; }
            }
            component = null;
            return false;
        }

        // Host use: adds a new component of type T (as the profile editor would).
        public T Add<T>() where T : VolumeComponent
        {
            T c = ScriptableObject.CreateInstance<T>();
            components.Add(c);
            return c;
        }
    }

    public class VolumeComponent : ScriptableObject
    {
    }

    public abstract class VolumeParameter
    {
    }

    [Serializable]
    public class VolumeParameter<T> : VolumeParameter
    {
        [SerializeField] protected T m_Value;

        public VolumeParameter(T value) => m_Value = value;

        public virtual T value { get => m_Value; set => m_Value = value; }

        /// <summary>
        /// Override only sets the value in this stub, while Unity's Override also sets
        /// overrideState so that the volume system applies the value.
        /// </summary>
        public void Override(T x) => value = x;
    }

    [Serializable]
    public class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter(float value) : base(value) { }
    }

    [Serializable]
    public class ClampedFloatParameter : FloatParameter
    {
        public float min;
        public float max;

        public ClampedFloatParameter(float value, float min, float max) : base(value)
        {
            this.min = min;
            this.max = max;
        }

        public override float value { get => m_Value; set => m_Value = Mathf.Clamp(value, min, max); }
    }
}
