// Stands in for MBS's state machines. A machine holds one action per state. SetState changes the
// state at once (CurrentState and CompareState see it immediately; the one-frame wait the game
// relies on is its own coroutine around SetState); PerformAction runs the current state's action.
// A state that was never added can still be set; it simply has no action. Adding a state again
// replaces its action.
using System;
using System.Collections.Generic;

namespace MBS
{
    public class mbsStateMachine<T>
    {
        readonly Dictionary<T, Action> actions = new Dictionary<T, Action>();

        public T CurrentState { get; private set; }

        public void AddState(T state, Action action = null) { actions[state] = action; }
        public void SetState(T state) { CurrentState = state; }
        public bool CompareState(T state) => EqualityComparer<T>.Default.Equals(CurrentState, state);

        public void PerformAction() { RunAction(actions, CurrentState); }

        internal static void RunAction(Dictionary<T, Action> table, T state)
        {
            if (table.TryGetValue(state, out Action a) && a != null) a();
        }
    }

    // Follows another machine's state with its own table of actions (the game's per-frame work).
    public class mbsStateMachineLeech<T>
    {
        readonly mbsStateMachine<T> host;
        readonly Dictionary<T, Action> actions = new Dictionary<T, Action>();

        public mbsStateMachineLeech(mbsStateMachine<T> machine) { host = machine; }

        public void AddState(T state, Action action = null) { actions[state] = action; }
        public void PerformAction() { mbsStateMachine<T>.RunAction(actions, host.CurrentState); }
    }
}
