/*
 * Removes the Animator when the object is disabled and rebuilds it on enable from the controller
 * and avatar cached in Awake.
 */
using UnityEngine;

public class FixAnimator : MonoBehaviour {
	private Animator animator;
	private GameObject animatorHolder;
	private RuntimeAnimatorController animatorControler;
	private Avatar animatorAvatar;
	void Awake () {
		animator = GetComponent<Animator>();
		animatorHolder = animator.gameObject;
		// These are cached here because the Animator that holds them is destroyed on every
		// disable.
		animatorControler = animator.runtimeAnimatorController;
		animatorAvatar = animator.avatar;

	}
	
	// Use this for initialization
	void Start () {
	
	}

	void OnDisable() {
		Destroy (animator);
	}

	void OnEnable() {
		if(animator == null) {
			animator = animatorHolder.AddComponent<Animator>();
			animator.runtimeAnimatorController = animatorControler;
			animator.avatar = animatorAvatar;
		}
	}
}
