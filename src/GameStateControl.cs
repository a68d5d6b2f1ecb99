using System.Collections.Generic;

/// <summary>
/// 状态控制器: GameStates kept by name. A name that was never added is ignored, so a main state
/// whose sub-state has no GameState simply waits.
/// </summary>
public class GameStateControl
{
	private Dictionary<string, GameState> stateList;

	public void Init()
	{
		stateList = new Dictionary<string, GameState>();
	}

	/// <summary>
	/// Adding a name again replaces its state.
	/// </summary>
	public void AddState(string key, GameState state)
	{
		stateList[key] = state;
	}

	public void ExecuteState(string key)
	{
		GameState state;
		if (stateList.TryGetValue(key, out state))
		{
			state.OnExecuteState();
		}
	}

	public void ResetState(string key)
	{
		GameState state;
		if (stateList.TryGetValue(key, out state))
		{
			state.OnResetState();
		}
	}

	public void ExecuteStateExit(string key)
	{
		GameState state;
		if (stateList.TryGetValue(key, out state))
		{
			state.OnExecuteStateExit();
		}
	}
}
