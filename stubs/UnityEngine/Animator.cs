// Stand-in for Unity (not Unity): a plain animator whose states the scene hands it, as Unity's
// controller and clips would hold them. Nothing is drawn; states, events and behaviours run.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name, tag;
        public bool IsName(string name) => this.name == name;
        public bool IsTag(string tag) => this.tag == tag;
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        class State
        {
            public int layer;
            public AnimatorStateInfo info;
            public string parameter;
            public float length;
            public StateMachineBehaviour behaviour;
            public (float time, string message)[] events;
        }

        List<State> states = new();
        Dictionary<string, bool> bools = new();
        Dictionary<string, float> floats = new();
        HashSet<string> triggers = new();
        Dictionary<int, (State state, float time)> current = new();

        // The first state of a layer is its default. A state with a length plays to its end; one
        // without lasts while its parameter (a trigger, a true bool, a float above 0.01) holds.
        public void AddState(int layer, string name, string tag, string parameter, float length = 0,
            StateMachineBehaviour behaviour = null, params (float time, string message)[] events) =>
            states.Add(new State
            {
                layer = layer, info = new AnimatorStateInfo { name = name, tag = tag }, parameter = parameter,
                length = length, behaviour = behaviour, events = events
            });

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetFloat(string name, float value) => floats[name] = value;

        // A layer's weight only blends what is drawn, and nothing is drawn here.
        public void SetLayerWeight(int layerIndex, float weight) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => Current(layerIndex).state.info;

        (State state, float time) Current(int layer) =>
            current.TryGetValue(layer, out var c) ? c : current[layer] = (states.First(s => s.layer == layer), 0);

        bool Holds(State s) => s.parameter != null && (triggers.Contains(s.parameter)
            || bools.GetValueOrDefault(s.parameter) || floats.GetValueOrDefault(s.parameter) > 0.01f);

        internal void Advance(float deltaTime)
        {
            foreach (int layer in states.Select(s => s.layer).Distinct().ToArray())
            {
                var (state, time) = Current(layer);
                current[layer] = (state, time + deltaTime);
                foreach (var e in state.events.Where(e => e.time > time && e.time <= time + deltaTime))
                    gameObject.SendMessage(e.message);
                if (state.length > 0 ? time + deltaTime < state.length : Holds(state)) continue;
                var layerStates = states.Where(s => s.layer == layer);
                var next = layerStates.FirstOrDefault(Holds) ?? layerStates.First();
                if (next == state && state.length == 0) continue;
                state.behaviour?.OnStateExit(this, state.info, layer);
                triggers.Remove(next.parameter ?? "");
                current[layer] = (next, 0);
                next.behaviour?.OnStateEnter(this, next.info, layer);
            }
        }

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.bools = new(bools);
            copy.floats = new(floats);
            copy.triggers = new(triggers);
            copy.current = new(current);
            return copy;
        }
    }
}
