// Stand-in for Unity's UnityEngine.AnimationClip and AnimationEvent (timing and events only), not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        private readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

        public float length { get; set; }
        public AnimationEvent[] events => eventList.ToArray();
        public void AddEvent(AnimationEvent evt) => eventList.Add(evt);
    }

    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }
}
