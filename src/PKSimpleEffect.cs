using UnityEngine;

/// <summary>
/// Particle wrapper that replays on enable and hides itself by zero scale once playback ends.
/// </summary>
public class PKSimpleEffect : MonoBehaviour
{

    public bool disableOnStart = false;

    ParticleSystem particle;

    Vector3 fixEffectScale;

    public float panleInGameTime = 0.2f;

	// Use this for initialization
	void Start ()
	{
	    Init();
	}

    /// <summary>
    /// Enabling can happen before Start, so Init is run here if needed.
    /// </summary>
    void OnEnable()
    {
        if (particle == null) {
            Init();
        } else {
            transform.localScale = fixEffectScale;
        }
        particle.Play();
    }

	private void Init ()
	{
        // The scale is captured once, before any stop sets it to zero; Start runs Init again after
        // OnEnable has.
        if (particle == null) fixEffectScale = transform.localScale;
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
        // Unlike NGSimpleEffect there is no zero-scale early return, so Stop is called every frame
        // while idle.
        if (particle.isPlaying == false) {
            StopEffect();
        }
	}

}
