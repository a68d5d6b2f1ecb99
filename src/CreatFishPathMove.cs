/*
 * Spawns count copies of a fish prefab at Start, each with a spline mover at the set speed and a
 * FishPathMove that carries the path id, its own index and the PathControl in place of its
 * FishControl. Raising speedUp switches every spawned mover to fastSpeed on the next frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreatFishPathMove : MonoBehaviour
{
	public GameObject fishPrefab;
	public string pathId;
	public int count;
	public float speed;
	public PathControl pc;
	public float fastSpeed;
	public bool speedUp;
	List<SWS.splineMove> spList;
	// Use this for initialization
	void Start ()
	{
		spList = new List<SWS.splineMove> ();
		for (int i = 0; i < count; i++) {
			GameObject fish = Instantiate (fishPrefab) as GameObject;
			SWS.splineMove sm = fish.AddComponent<SWS.splineMove> ();
			if (sm == null) {
				sm = gameObject.AddComponent<SWS.splineMove> ();
			}
			sm.speed = speed;
			DestroyImmediate (fish.GetComponent<FishControl> ());
			FishPathMove fpm = fish.AddComponent<FishPathMove> ();
			fpm.pathId = pathId;
			fpm.pathIndex = i;
			fpm.pc = pc;
			spList.Add (sm);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (speedUp) {
			// Cleared first so the change runs once for each raise.
			speedUp = false;
			accMove ();
		}
	}

	void accMove ()
	{
		foreach (SWS.splineMove ss in spList) {
			if (ss.speed != fastSpeed) {
				ss.ChangeSpeed (fastSpeed);
			}
		}
	}
}
