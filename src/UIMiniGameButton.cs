/*
 * Holds one public integer, myGameType, set on the component.
 */
using UnityEngine;

public class UIMiniGameButton : MonoBehaviour
{
    public int myGameType;
}
