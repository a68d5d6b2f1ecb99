using UnityEngine;

/// <summary>
/// Holds the spline move until delayTime seconds have passed, then starts it once.
/// </summary>
public class DelayMove : MonoBehaviour
{
	public float delayTime = 0;
	SWS.splineMove sm;
	float time = 0f;
	bool startMoving = false;
	// Use this for initialization
	void Start ()
	{
		sm = gameObject.GetComponent<SWS.splineMove> ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (!startMoving) {
			time += Time.deltaTime;
			if (time >= delayTime) {
				sm.StartMove ();
				startMoving = true;
			}
		}
	}
}
