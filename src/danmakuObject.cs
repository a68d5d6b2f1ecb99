/*
 * Shows a floating text label that rises 200 units while fading out over three seconds, then
 * returns itself to the UI pool.
 */
using UnityEngine;

public class danmakuObject : MonoBehaviour {
	
	private UILabel label;
	
	void Start () {
		label = gameObject.GetComponent<UILabel>();
		transform.localScale = Vector3.one;
	}
	
	public void init(string content){
		// init can run before Start, so the label is fetched here too.
		if(label == null){
			label = gameObject.GetComponent<UILabel>();
		}
		label.alpha = 1.0f;
		label.text = content;
		label.MakePixelPerfect();
		transform.localPosition = new Vector3(-label.width/2,150,0);
		transform.localScale = Vector3.one;
		TweenPosition.Begin(gameObject,3.0f,new Vector3(-label.width/2,350,0));
		TweenAlpha.Begin(gameObject,3.0f,0);
		Invoke("destroy",3.0f);
	}
	
	void destroy(){
		GameCenter.PutIntoPool(SystemPoolType.UIPool,transform);
	}
	
	void Update () {
	
	}
}
