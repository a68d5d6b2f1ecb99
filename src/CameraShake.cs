/*
 * Shakes a camera by jumping its position by the same random offset in [-2, 2] on all three axes,
 * then puts it back where it stood at Start. Setting the public flag starts a run of steps at most
 * one per frame, spaced by at least the cooldown.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	public Transform cameraTransform ;
	Vector3 _CurrentPosition;
	 float _ShakeCD = 0.002f ;
	float _ShakeTime ;
	 int _ShakeCount = 20;
	 public bool _flagShakeCamera ;
	// Use this for initialization  
	void Start ()
	{
		_flagShakeCamera = false ;
		if(cameraTransform == null)
		{
			cameraTransform = transform ;
		}
		_CurrentPosition =  cameraTransform.position ;
		_ShakeCount = 20;
	}

	// Update is callonece per frame  
	void Update ()
	{
		if(_flagShakeCamera)
		{
			if (_ShakeTime + _ShakeCD < Time.time && _ShakeCount > 0 )
			{
				_ShakeCount--;
				float _offsetValue = UnityEngine.Random.Range(-2f, 2f);
				// Trace from 20: counts 19 down to 2 give 18 random jumps, 1 gives a zero offset,
				// and 0 restores the position and rearms.
				if (_ShakeCount == 1)
					_offsetValue = 0;
				_ShakeTime = Time.time;
				cameraTransform.position = _CurrentPosition + Vector3.one * _offsetValue;
				if (_ShakeCount == 0){
					cameraTransform.position = _CurrentPosition;
					_ShakeCount = 20;
					_flagShakeCamera = false ;
				}
			}
		}
	}
}
