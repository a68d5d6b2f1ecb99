using UnityEngine;
using System;

/// <summary>
/// Holds a GameControl reference but has no behaviour yet.
/// </summary>
public class GameControlOnPK : MonoBehaviour {


    public GameControl GC;
    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {

    }
}
