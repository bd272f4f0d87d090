// Stand-in for the Unity engine, written for this project from what its scripts call: not Unity's code.
// Animators play the states of the controller that the host gives them: clips with a length, events and
// m_IsActive curves for children, a default state, the states that triggers lead to and where a state goes when its clip ends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public string defaultState;
        public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public Dictionary<string, string> triggers = new Dictionary<string, string>();
        public Dictionary<string, string> exits = new Dictionary<string, string>();
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // Stepped, as a curve of m_IsActive is.
        public float Evaluate(float time) => keys.LastOrDefault(k => k.time <= time).value;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public AnimationEvent[] events = new AnimationEvent[0];
        internal readonly Dictionary<string, AnimationCurve> activeCurves = new Dictionary<string, AnimationCurve>();

        // Only the m_IsActive curves of child GameObjects are kept.
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            if (type == typeof(GameObject) && propertyName == "m_IsActive") activeCurves[relativePath] = curve;
        }
    }

    public class Animator : Component
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        float time;
        int plays;

        public string currentState { get; private set; }

        public void Play(string stateName)
        {
            if (currentState != null && runtimeAnimatorController.clips.TryGetValue(currentState, out var left))
                foreach (var path in left.activeCurves.Keys) transform.Find(path)?.gameObject.SetActive(false);
            currentState = stateName;
            time = 0;
            plays++;
        }

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;

        internal override void Activated()
        {
            if (runtimeAnimatorController != null) Play(runtimeAnimatorController.defaultState);
        }

        internal void Tick(float dt)
        {
            var controller = runtimeAnimatorController;
            if (controller == null) return;
            // A trigger does not restart the state that it leads to while that state plays.
            foreach (var trigger in triggers)
                if (controller.triggers.TryGetValue(trigger, out var state) && state != currentState) Play(state);
            triggers.Clear();
            if (currentState == null || !controller.clips.TryGetValue(currentState, out var clip)) return;
            int play = plays;
            float from = time;
            time += dt;
            bool ends = from < clip.length && time >= clip.length;
            foreach (var e in clip.events)
                if (e.time >= from && (e.time < time || ends && e.time <= clip.length))
                {
                    // As SendMessage does: every script of this object that has the function.
                    foreach (var script in gameObject.components.OfType<MonoBehaviour>().ToList()) script.Call(e.functionName);
                    if (plays != play) return;
                }
            foreach (var curve in clip.activeCurves)
                transform.Find(curve.Key)?.gameObject.SetActive(curve.Value.Evaluate(time) > 0);
            if (ends && controller.exits.TryGetValue(currentState, out var next)) Play(next);
        }
    }
}
