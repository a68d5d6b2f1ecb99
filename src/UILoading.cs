/*
 * On Start, instantiates the alert window prefab under the UI camera's transform.
 */
using UnityEngine;

public class UILoading : MonoBehaviour
{

    void Start()
    {
        InitPrefab();    
    }

    public void InitPrefab()
    {
        Instantiate(GameCenter.GD.perfabCollection.perfabForAlertWindow, UICamera.mainCamera.transform);
    }
}
