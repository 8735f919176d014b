using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A small state machine driven once a frame by OnUpdate. Each state has an optional update
/// callback (returns the state to be in next) and an optional enter callback (leave, enter, event).
/// A state may move on by itself after a set time (SetStateAutoNext) and on events (AddEvent).
/// </summary>
public class StateMachine<TState, TEvent>
{
    class StateInfo
    {
        public Func<TState> onUpdate;
        public Action<TState, TState, TEvent> onEnter;
        public bool autoNext;
        public TState next;
        public float duration;
    }

    Dictionary<TState, StateInfo> m_States = new Dictionary<TState, StateInfo>();
    Dictionary<TState, Dictionary<TEvent, TState>> m_Events = new Dictionary<TState, Dictionary<TEvent, TState>>();

    public TState curState { get; private set; }

    /// <summary>
    /// Time left before the current state moves on by itself; 0 when it does not.
    /// </summary>
    public float leftTime { get; private set; }

    /// <summary>
    /// The current state's full timed length; 0 when it does not move on by itself.
    /// </summary>
    public float duration { get; private set; }

    /// <summary>
    /// Puts the machine in this state without calling its enter callback.
    /// </summary>
    public TState initState
    {
        set { ResetCurState(value, false); }
    }

    public void AddState(TState state, Func<TState> onUpdate, Action<TState, TState, TEvent> onEnter)
    {
        StateInfo info = _GetInfo(state);
        info.onUpdate = onUpdate;
        info.onEnter = onEnter;
    }

    public void SetStateAutoNext(TState from, TState to, float seconds)
    {
        StateInfo info = _GetInfo(from);
        info.autoNext = true;
        info.next = to;
        info.duration = seconds;
    }

    public void AddEvent(TState from, TEvent e, TState to)
    {
        Dictionary<TEvent, TState> events;
        if (!m_Events.TryGetValue(from, out events))
        {
            events = new Dictionary<TEvent, TState>();
            m_Events.Add(from, events);
        }
        events[e] = to;
    }

    /// <summary>
    /// Moves on if the current state has a transition for e; returns whether it did.
    /// </summary>
    public bool TriggerEvent(TEvent e)
    {
        Dictionary<TEvent, TState> events;
        TState to;
        if (m_Events.TryGetValue(curState, out events) && events.TryGetValue(e, out to))
        {
            _ChangeState(to, e, true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Puts the machine in state and restarts its timer; fireEnter calls its enter callback.
    /// </summary>
    public void ResetCurState(TState state, bool fireEnter)
    {
        _ChangeState(state, default(TEvent), fireEnter);
    }

    /// <summary>
    /// Runs the current state's update callback, then its timer (Time.deltaTime).
    /// </summary>
    public void OnUpdate()
    {
        StateInfo info;
        if (!m_States.TryGetValue(curState, out info))
        {
            return;
        }
        if (info.onUpdate != null)
        {
            TState next = info.onUpdate();
            if (!EqualityComparer<TState>.Default.Equals(next, curState))
            {
                _ChangeState(next, default(TEvent), true);
                return;
            }
        }
        if (info.autoNext)
        {
            leftTime -= Time.deltaTime;
            if (leftTime <= 0)
            {
                _ChangeState(info.next, default(TEvent), true);
            }
        }
    }

    void _ChangeState(TState to, TEvent e, bool fireEnter)
    {
        TState leave = curState;
        curState = to;
        StateInfo info;
        m_States.TryGetValue(to, out info);
        if (info != null && info.autoNext)
        {
            duration = info.duration;
            leftTime = info.duration;
        }
        else
        {
            duration = 0;
            leftTime = 0;
        }
        if (fireEnter && info != null && info.onEnter != null)
        {
            info.onEnter(leave, to, e);
        }
    }

    StateInfo _GetInfo(TState state)
    {
        StateInfo info;
        if (!m_States.TryGetValue(state, out info))
        {
            info = new StateInfo();
            m_States.Add(state, info);
        }
        return info;
    }
}
