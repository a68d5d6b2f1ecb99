using UnityEngine;
using System.Collections;

/// <summary>
/// Puts the fish's spline mover on member pathIndex of path group pathId and starts it after that
/// member's delay, as FishManager does for server fish.
/// </summary>
public class FishPathMove : MonoBehaviour
{
	public string pathId;
	public int pathIndex;
	public PathControl pc;

	IEnumerator Start ()
	{
		float delay;
		SWS.splineMove sm = GetComponent<SWS.splineMove> ();
		sm.pathContainer = pc.GetPath (pathId, out delay, pathIndex);
		yield return new WaitForSeconds (delay);
		sm.StartMove ();
	}
}
