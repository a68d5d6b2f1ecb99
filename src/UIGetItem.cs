/*
 * UIItem variant that only adds an assignable bgr object reference.
 */
using UnityEngine;

public class UIGetItem : UIItem {
    public GameObject bgr;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
