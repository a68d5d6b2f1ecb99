/*
 * Creates the soundManager prefab in Awake when the scene has no SoundManager yet.
 */
using UnityEngine;

public class SoundLoader : MonoBehaviour
{

    public GameObject soundManager;
    void Awake()
    {
        if (!FindObjectOfType(typeof(SoundManager)))
        {
            Instantiate(soundManager);
        }
    }
	
}
