/*
 * Forces a render queue onto the shared material of this object's renderer every frame, in edit
 * mode as well as play mode. With runOnlyOnce set, it disables itself after its first update in
 * play mode.
 */
using UnityEngine;

//ui渲染优先级设置，有shader的可以用此脚本指定排序优先级
[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour
{
	public int renderQueue = 3100;
	public bool runOnlyOnce = false;
	
	Renderer render ;
	
	void Awake ()
	{
		render = GetComponent<Renderer>();
	}

	void Start ()
	{
		

	}

	// Update is called once per frame
	void Update () 
	{		
		if(render != null && render.sharedMaterial != null)
		{
			render.sharedMaterial.renderQueue = renderQueue;
		}
		
		if(runOnlyOnce && Application.isPlaying)
		{
			this.enabled = false;
		}
	}
}
