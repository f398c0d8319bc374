// Stand-in for Unity's UnityEngine.Animator (parameters, one layer, host-given clips with events), not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] private Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private string state;
        private AnimationClip clip;
        private float stateTime;
        private readonly List<AnimationEvent> due = new List<AnimationEvent>();

        // Host API: a trigger or bool of this name, or Play(name), starts the clip.
        public void AddClip(string name, AnimationClip clip) => clips[name] = clip;

        // Host API: the controller's default state, played each time the animator is enabled.
        public string defaultState;

        private void OnEnable()
        {
            if (defaultState != null) Begin(defaultState, 0f);
        }

        public void SetTrigger(string name)
        {
            if (clips.ContainsKey(name)) Begin(name, 0f);
        }

        // A trigger only starts a clip at once; none is kept pending, so there is nothing to reset.
        public void ResetTrigger(string name) { }

        public void SetBool(string name, bool value)
        {
            bools.TryGetValue(name, out bool was);
            bools[name] = value;
            if (value && !was && clips.ContainsKey(name)) Begin(name, 0f);
        }

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (state == stateName) return;
                normalizedTime = 0f;
            }
            Begin(stateName, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(state, state == null ? 0f : stateTime / Length);

        public bool IsInTransition(int layerIndex) => false;

        // A state without a clip lasts one second.
        private float Length => clip != null && clip.length > 0f ? clip.length : 1f;

        private void Begin(string name, float normalizedTime)
        {
            state = name;
            clips.TryGetValue(name, out clip);
            stateTime = normalizedTime * Length;
            due.Clear();
            if (clip != null) due.AddRange(clip.events);
            due.RemoveAll(e => e.time < stateTime);
            due.Sort((a, b) => a.time.CompareTo(b.time));
        }

        // Each frame (scaled time): the clip runs on (not looping) and fires the events it passes.
        internal void Advance(float dt)
        {
            if (state == null) return;
            stateTime += dt;
            while (due.Count > 0 && due[0].time <= stateTime + 1e-4f && enabledState)
            {
                AnimationEvent e = due[0];
                due.RemoveAt(0);
                Lifecycle.SendMessage(gameObject, e.functionName, null);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName, float normalizedTime)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }
        public bool IsName(string name) => stateName != null && (name == stateName || name == "Base Layer." + stateName);
    }
}
