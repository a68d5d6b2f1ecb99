/*
 * Destroys its GameObject _DestroyTime seconds after the component wakes.
 */
using UnityEngine;

public class DestroyTime : MonoBehaviour
{
	public float _DestroyTime = 2f;
	void Awake()
    {  
        Destroy(gameObject, _DestroyTime);
    }
}
