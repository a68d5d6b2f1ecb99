/*
 * Moves a pool fish between random nodes of nodeSet. findTarget picks a node and arms a 5 to 10
 * second timeout. followPath steers toward that node and asks for a new one when the fish comes
 * within distanceWatch or the timeout fires. Timed coroutines randomly stop the fish, or speed it
 * up if it is Active, and corResumeMotion restores the speed from showInfo. Stage changes animate
 * the scale through onChangeSize, overshooting before settling.
 */
using UnityEngine;
using System.Collections;

public class FishControlWithNode : MonoBehaviour {

	public FishPoolNodeSet nodeSet;
		
	public float FishDamping = 3f;
	public float FishSpeed = 5f;
	public float distanceWatch = 0.5f;
	
	private Vector3 nowTarget = new Vector3();
	
	private bool needTarget = true;

	public PoolFishMotionType motionType;
	
	/// <summary>
	/// These are frame counts for the size animation. For the first x frames the fish grows past
	/// the target, up to frame y it shrinks back, and then the scale snaps to the final size.
	/// </summary>
	private Vector3 sizeChangeCount = new Vector3(20, 25, 30);
	/// <summary>
	/// These three vectors hold values for any other motion type in x, Lazy in y and Active in z.
	/// Duration is the seconds between stop checks, ratio is the chance of not stopping, and length
	/// is how many seconds a stop lasts.
	/// </summary>
	private Vector3 motionStopDuration = new Vector3(30, 10, 60);
	private Vector3 motionStopRatio = new Vector3(0.5f, 0.3f, 0.7f);
	private Vector3 motionStopLength = new Vector3(2, 10, 1);
	
	private int changeSizeCount = 0;
	private Vector3 sizeTarget = new Vector3();
	private bool isOnChangeSize = false;
	
	public PoolFishShowInfo showInfo;
	
	private propObject po;
	
	private Vector3 lastPosition;
	
	private Coroutine getNewNodeCoroutine;
	
	// Use this for initialization
	void Start () {
		
		findTarget();
		
		// The fish is placed on its first node, so the next followPath finds it within
		// distanceWatch and picks a fresh node right away.
		transform.position = nowTarget;
		
		StartCoroutine(corCheckMotion(Random.Range(3f, 10f)));
		StartCoroutine(corCheckSpeedUp(Random.Range(3f, 10f)));
	}
	
	// Update is called once per frame
	void Update () {
		
		if(needTarget == true) {
			
			findTarget();
		} else {
			followPath();
		}
		
		if(isOnChangeSize == true) {
			onChangeSize();
		}
	}
	
	public void setShowInfo(PoolFishShowInfo fishInfo) {
		
		showInfo = fishInfo;	
		motionType = fishInfo.motionType;
		FishSpeed = fishInfo.speed;
		FishDamping = fishInfo.dampingValue;
		distanceWatch = fishInfo.distanceWatch;
	}
	
	public void setLocalScale(PoolFishStage s) {
		
		float newScale = getLocalScale(s);
		transform.localScale = new Vector3(newScale, newScale, newScale);
	}
	
	public void changeLocalScale(PoolFishStage s) {
		
		float newScale = getLocalScale(s);
		// An animation only starts when the stage size differs from the current x scale.
		if(newScale != transform.localScale.x) {
			onActionChangeSize(newScale);
		}
		
	}
	
	private float getLocalScale(PoolFishStage s) {
		
		// A stage that matches no case keeps the current scale.
		float newScale = transform.localScale.x;
		switch(s) {
		case PoolFishStage.Baby:
			newScale = showInfo.sizeOnBaby;
			break;
			
		case PoolFishStage.Adult:
			newScale = showInfo.sizeOnAdult;
			break;
			
		case PoolFishStage.Old:
			newScale = showInfo.sizeOnOld;
			break;
		}
		
		return newScale;
	}
	
	private void onCheckStop() {
		
		float rr = motionStopRatio.x;
		float rt = motionStopDuration.x;
		float rl = motionStopLength.x;
		
		switch(motionType) {
		case PoolFishMotionType.Lazy:
			rr = motionStopRatio.y;
			rt = motionStopDuration.y;
			rl = motionStopLength.y;
			break;
			
		case PoolFishMotionType.Active:
			rr = motionStopRatio.z;
			rt = motionStopDuration.z;
			rl = motionStopLength.z;
			break;
		}
		
		// The fish stops when the roll exceeds the ratio, so Lazy (0.3) stops about 70 percent of
		// the time and Active (0.7) about 30 percent. Each check schedules the next one after the
		// duration times 0.7 to 1.5, which is 7 to 15 seconds for Lazy.
		if(Random.Range(0f, 1f) > rr) {
			FishSpeed = 0;
			StartCoroutine(corResumeMotion(Random.Range(rl * 0.7f, rl * 1.5f)));
		}
		StartCoroutine(corCheckMotion(Random.Range(rt * 0.7f, rt * 1.5f)));
	}
	
	private void onCheckSpeedup() {
		
		// Only Active fish keep this cycle going. They get a 1.5 to 3 times boost and a new check
		// in 7 to 15 seconds, while other types stop after their first check.
		if(motionType == PoolFishMotionType.Active) {
			FishSpeed *= Random.Range(1.5f, 3f);
			StartCoroutine(corResumeMotion(Random.Range(3.5f, 7.5f)));
			
			StartCoroutine(corCheckSpeedUp(Random.Range(7f, 15f)));
		}
	}
	
	private IEnumerator corResumeMotion(float time) {
		yield return new WaitForSeconds(time);
		
		// This resets to showInfo.speed, so the end of a stop also ends any running boost, and the
		// end of a boost also ends a stop.
		FishSpeed = showInfo.speed;
	}
	
	private IEnumerator corCheckMotion(float time) {
		yield return new WaitForSeconds(time);
		
		onCheckStop();
	}
	
	private IEnumerator corCheckSpeedUp(float time) {
		yield return new WaitForSeconds(time);
		
		onCheckSpeedup();
	}
	
	private IEnumerator corCheckNeedTarget(float time) {
		yield return new WaitForSeconds(time);
		
		needTarget = true;
	}
	
	private void onChangeSize() {
		
		if(changeSizeCount < sizeChangeCount.x) {
			
			transform.localScale += new Vector3(sizeTarget.x, sizeTarget.x, sizeTarget.x);
			
		} else if(changeSizeCount < sizeChangeCount.y) {
			
			transform.localScale += new Vector3(sizeTarget.y, sizeTarget.y, sizeTarget.y);
		} else {
			
			transform.localScale = new Vector3(sizeTarget.z, sizeTarget.z, sizeTarget.z);
			isOnChangeSize = false;
		}
		
		changeSizeCount++;
	}
	
	private void onActionChangeSize(float newSize) {
		
		changeSizeCount = 0;
		
		float deltaSize = newSize - transform.localScale.x;
		
		// For a change from 1 to 2, the delta of 1 gives +0.075 per frame for 20 frames, reaching
		// 2.5. Then -0.025 for 5 frames brings it to 2.375, and then it snaps to 2.
		sizeTarget.x = deltaSize * 1.5f / sizeChangeCount.x;
		sizeTarget.y = -deltaSize * 0.5f / sizeChangeCount.x;
		sizeTarget.z = newSize;
		
		isOnChangeSize = true;
	}
	

	
	private void followPath() {
		
		if(nowTarget - transform.position != Vector3.zero) {
			Quaternion targetDir = Quaternion.LookRotation(nowTarget - transform.position);
			
			float newDamp = FishDamping;
			// About one frame in five turns with two to five times the damping, so the turning is
			// less even.
			if(Random.Range(0f, 1f) > 0.8f) {
				newDamp *= Random.Range(2f, 5f);
			}
			
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation, targetDir, Time.deltaTime * newDamp);
		}
		
		// The distance is measured before the move, so arrival is judged on the position from the
		// start of this frame.
		float distance = Vector3.Distance(transform.position, nowTarget);
		
		transform.position += FishSpeed * transform.forward * Time.deltaTime;
		
		if(distance < distanceWatch) {
			needTarget = true;
		}
	}
	
	private void findTarget() {
		
		// Stopping the old timeout keeps an earlier timer from forcing a retarget soon after this
		// new node is chosen.
		if(getNewNodeCoroutine != null) {
			StopCoroutine(getNewNodeCoroutine);
		}
		
		nowTarget = nodeSet.getOneNode().transform.position;
		needTarget = false;
		
		getNewNodeCoroutine = StartCoroutine(corCheckNeedTarget(Random.Range(5f, 10f)));
	}
}
