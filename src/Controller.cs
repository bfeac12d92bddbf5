using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of PlayerController and EnemyController. Runs a state machine made of State assets: each
/// is copied on Awake so controllers never share state, and the first one in the list is entered.
/// </summary>
public abstract class Controller : MonoBehaviour
{
    /// <summary>
    /// The state assets this controller can be in; the first is entered on Awake.
    /// </summary>
    public State[] States;

    [HideInInspector] public int id;

    public Vector3 Velocity;

    private List<State> _states = new List<State>();

    public State CurrentState { get; private set; }

    protected virtual void Awake()
    {
        foreach (State state in States)
        {
            State copy = Instantiate(state);
            copy.Controller = this;
            copy.Initialize(this);
            _states.Add(copy);
        }

        if (_states.Count > 0)
        {
            CurrentState = _states[0];
            CurrentState.Enter();
        }
    }

    /// <summary>
    /// Exits the current state and enters the state of type T. Without such a state the controller
    /// stays where it is.
    /// </summary>
    public void TransitionTo<T>() where T : State
    {
        State next = _states.Find(state => state is T);
        if (next == null)
        {
            Debug.Log(name + " has no " + typeof(T).Name);
            return;
        }

        CurrentState?.Exit();
        CurrentState = next;
        CurrentState.Enter();
    }

    protected virtual void Update()
    {
        CurrentState?.Update();
    }

    protected virtual void FixedUpdate()
    {
        CurrentState?.FixedUpdate();
    }
}
