// Stand-in for the Unity player loop: the host runs frames with it (not a Unity API).
using System;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float DeltaTime = 0.02f;
        internal static bool InFrame;

        // Called by Reset so other stand-in parts can clear their static state.
        internal static event Action Resetting;

        // Starts, FixedUpdate, Update (stand-in brains and agents too), coroutines, animators,
        // end-of-frame destroys and scene loads; then one-frame input is cleared.
        public static void Frame()
        {
            InFrame = true;
            Time.BeginFrame();
            Lifecycle.RunStarts();
            Lifecycle.Broadcast("FixedUpdate");
            Lifecycle.Broadcast("Update");
            Coroutines.Tick();
            foreach (Behaviour b in Lifecycle.Behaviours.ToArray())
                if (b is Animator a && a.enabledState && !a.destroyed) a.Advance(Time.deltaTime);
            Lifecycle.FlushDestroys();
            InFrame = false;
            SceneManagement.SceneManager.FlushPending();
            Input.EndFrame();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        // Unscaled seconds.
        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / DeltaTime - 1e-4));

        public static bool RunUntil(Func<bool> done, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Frame();
            }
            return done();
        }

        public static void Reset()
        {
            InFrame = false;
            Lifecycle.Reset();
            SceneManagement.SceneManager.Reset();
            Resources.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            DeltaTime = 0.02f;
            Time.Reset();
            Resetting?.Invoke();
        }

        // Objects made inside get Awake/OnEnable only after build returns, as from a scene file.
        public static void Deferred(Action build)
        {
            Lifecycle.DeferDepth++;
            try { build(); }
            finally
            {
                Lifecycle.DeferDepth--;
                Lifecycle.EndDeferred();
            }
        }

        // Sets a serialized field by name, as a scene or prefab file would; returns the target.
        public static T SetField<T>(T target, string name, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (field != null) { field.SetValue(target, value); return target; }
            }
            throw new ArgumentException("No field " + name + " on " + target.GetType().Name);
        }

        // Everything made inside is an asset (a prefab): not live, no messages, not found by Find*.
        public static T Asset<T>(Func<T> build)
        {
            Lifecycle.AssetDepth++;
            try { return build(); }
            finally { Lifecycle.AssetDepth--; }
        }
    }
}
