/*
 * A string-keyed state machine that binds each state's enter, update and exit callbacks, by
 * reflection, to non-public methods on a host object named after the state. States are added up
 * front. The first updateState enters the initial state, and later calls run the current state's
 * update. ChangeState runs exit on the old state, stores the parameter and runs enter on the new
 * one, then raises OnStateChanged. Stop blocks both updating and changing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class FSMState
{
	public string name;
	public object parameter;
	/// <summary>
	/// Set from Time.time each time the state is entered; runningTime measures from this value.
	/// </summary>
	public float enterTime;

	public FSMState(string name)
	{
		this.name = name;
	}

	public float runningTime {
		get {
			return Time.time - enterTime;
		}
	}
}

public class FSMStateHandler
{
	static public void DoNothing() {}

	public FSMState state;

	public Action OnEnter = DoNothing;
	public Action OnUpdate = DoNothing;
	public Action OnExit = DoNothing;

	public FSMStateHandler(FSMState state, object obj)
	{
		this.state = state;
		// Only non-public methods are looked up. A missing method keeps the do-nothing default,
		// and a method that is found must take no arguments and return void to form an Action.
		BindingFlags flag = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        System.Type typeOfObj = obj.GetType();
		MethodInfo method = typeOfObj.GetMethod(state.name+"_Enter", flag);
		if (method != null)
			OnEnter = Delegate.CreateDelegate(typeof(Action), obj, method) as Action;

		method = typeOfObj.GetMethod(state.name+"_Update", flag);
		if (method != null)
			OnUpdate = Delegate.CreateDelegate(typeof(Action), obj, method) as Action;

		method = typeOfObj.GetMethod(state.name+"_Exit", flag);
		if(method != null)
			OnExit = Delegate.CreateDelegate(typeof(Action), obj, method) as Action;
	}
}

public class FSM
{
	public string name;
	private FSMStateHandler _currentHandler;
	private string initState;
	private object host;
	private bool stopped;
	private Dictionary<string, FSMStateHandler> handlers;
	private bool _changingState;


	// manages a number of states w/wo game objet activation state.
	public FSM(object host, string initState)
	{
		handlers = new Dictionary<string, FSMStateHandler>();
		this.host = host;

		this._addState(initState);
		this.initState = initState;
	}

	public FSMState currentState {
		// Throws until the first updateState or ChangeState has set a current handler.
		get { return _currentHandler.state; }
	}

	public event Action<FSMState> OnStateEnter;
	public event Action<FSMState> OnStateExit;
	public event Action<FSMState,FSMState> OnStateChanged;

	public void Stop()
	{
		stopped = true;
	}

	public void addStates(string[] states)
	{
		foreach (string state in states)
		{
			_addState(state);
		}
	}

	private void _addState(string state)
	{
		// Adding a name again replaces its handler and state object, which resets parameter and
		// enterTime.
		handlers[state] = new FSMStateHandler(new FSMState(state), this.host);
	}

	public void SwitchHost(object newHost)
	{
		this.host = newHost;

		// Keys are copied first because _addState writes into the dictionary, which would break a
		// direct enumeration. The current handler keeps its old bindings until the next
		// ChangeState.
		List<string> stateNames = new List<string>();
		foreach(string k in handlers.Keys)
		{
			stateNames.Add(k);
		}

		foreach(string name in stateNames)
		{
			_addState(name);
		}
	}

	public void ChangeState(string state)
	{
		ChangeState(state, null);
	}

	public void ChangeState(string state, object parameter)
	{
        if(stopped)
        {
            return ;
        }

		Debug.LogFormat("{0}\t will StateChange {1}===>{2}", name, _currentHandler==null?"null":_currentHandler.state.name, state);
		_changingState = true;

		// An unknown state name throws here, because the dictionary indexer needs the key to
		// exist.
		FSMStateHandler handler = handlers[state];

		// Asking for the current state does nothing: no exit, no enter and no parameter update.
		if (_currentHandler != null && _currentHandler.state.name == state) 
		{
			Debug.LogFormat("Won't change state _currentHandler == handler");
			_changingState = false;
			return;
		}

		FSMStateHandler oldHandler = _currentHandler;

		// do exit
		exitState (_currentHandler);

		// assign parmeter
		handler.state.parameter = parameter;

		// do enter
		_currentHandler = handler;
		enterState (_currentHandler);

		// if any listens, notify it.
		if (OnStateChanged != null)
			OnStateChanged(oldHandler == null ? null : oldHandler.state, this._currentHandler.state);

		_changingState = false;
	}

    void exitState(FSMStateHandler handler)
	{
		if(_currentHandler == null)
		{
			return;
		}
		handler.OnExit();
		if (OnStateExit != null)
			OnStateExit(handler.state);
	}

    void enterState(FSMStateHandler handler)
	{
		handler.state.enterTime = Time.time;
		handler.OnEnter();

		if (OnStateEnter != null)
			OnStateEnter(handler.state);
	}

	public void updateState()
	{
		if(stopped)
		{
			return;
		}
		if (_currentHandler == null) 
		{
			// enter the first state to start
			_currentHandler = this.handlers[initState];
			this.enterState(_currentHandler);
			return;
		}
		_currentHandler.OnUpdate();
	}
}
