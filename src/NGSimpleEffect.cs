/*
 * Stops a particle effect once it has finished playing and shrinks its object to zero scale, and
 * if disableOnStart is set, does this right at Start. Update skips all work while the scale is
 * zero, and nothing in this class restores the scale, so a stopped effect stays hidden.
 */
using UnityEngine;

public class NGSimpleEffect : MonoBehaviour
{

    public bool disableOnStart = false;

    ParticleSystem particle;

	// Use this for initialization
	void Start ()
	{
	    Init();
	}

	private void Init ()
	{
	    InitComponents();

        if (disableOnStart)
        {
            StopEffect();
        }
	}
    
    
	private void InitComponents ()
    {
        particle = this.GetComponent<ParticleSystem>();
    }

    void StopEffect()
    {
        if (particle == null) {
            InitComponents();
        }
        particle.Stop();
        transform.localScale = Vector3.zero;
    }

    public float effectDuration = 1f;
    public float currTime = 0f;

    // Update is called once per frame
    void Update ()
    {
        if (transform.localScale == Vector3.zero)
        {
            return;
        }

        if (particle.isPlaying == false) {
            StopEffect();
        }
	}

}
