/*
 * A three-phase state that runs its enter callback once, then its update callback on each later
 * OnExecuteState call, until an exit request runs the exit callback and rearms enter.
 */
using UnityEngine;

public class GameState
{
	public GameState()
	{
	}
	
	public GameState(StateOnStatusDelegate onEnter, StateOnStatusDelegate onUpdate = null, StateOnStatusDelegate onExit = null)
	{
		_enter = onEnter;
		_update = onUpdate;
		_exit = onExit;
	}
	
	/// <summary>
	/// Enter moves to Update only for the next call, so the first call runs just the enter
	/// callback; any null callback is skipped.
	/// </summary>
	public void OnExecuteState()
	{
		switch(InternalState)
		{
		case StateInState.Enter:
			if(_enter != null)
			{
				_enter();
			}
			setState(StateInState.Update);
			break;
		case StateInState.Update:
			if(_update != null)
			{
				_update();
			}
			break;
		case StateInState.Exit:
			if(_exit != null)
			{
				_exit();
			}
			setState(StateInState.Enter);
			break;
		default:
			break;
		}
	}
	
	private void setState(StateInState state)
	{
		InternalState = state;
	}
	
	public void OnResetState()
	{
		InternalState = StateInState.Enter;
	}
	
	public void OnExecuteStateExit()
	{
		setState(StateInState.Exit);
		OnExecuteState();
	}
	
	private StateInState		InternalState = StateInState.Enter;
	private StateOnStatusDelegate	_enter;
	private StateOnStatusDelegate	_update;
	private StateOnStatusDelegate	_exit;
}
