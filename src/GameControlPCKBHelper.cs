/*
 * Maps keyboard and mouse input to fishing-game actions while the game is in the InGame state.
 * Holding Space fires toward the mouse. S and Q control fish locking. The arrow keys change the
 * gun value. Keys 1 and 2 switch batteries. The gun follows the mouse whenever no fish is locked.
 */
using UnityEngine;

public class GameControlPCKBHelper : MonoBehaviour
{


    private bool onPressSpace;
    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        if (GameCenter.IsState(SystemStatus.Game) && GameCenter.IsState(SystemGameStatus.InGame))
        {
            // In a PK scene no input is handled until the PK has started.
            if (GameCenter.IsPKGameScene() && GameCenter.IsPKStart == false)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                onPressSpace = true;
            }

            if (Input.GetKeyUp(KeyCode.Space))
            {
                onPressSpace = false;
            }

            // Fire runs every frame while the key is held, at the current mouse position. A press
            // at one point and a drag keep firing along the path.
            if (onPressSpace == true)
            {
                if (Input.GetKey(KeyCode.Space))
                {
                    GameCenter.FC.OnTiggerFireBullet(Input.mousePosition);
                }
                else
                {
                    // This clears the flag when the key is no longer down. Update returns early
                    // outside the in-game state, so the key-up frame can be missed.
                    onPressSpace = false;
                }
            }

            if (Input.GetKeyUp(KeyCode.S))
            {
                if (GameCenter.NowFireStatus.isLockFish)
                {
                    GameCenter.FM.GetNewLockFish();
                }
                else
                {
                    GameCenter.onUserUseSkillLock(true);
                }
            }

            if (Input.GetKeyUp(KeyCode.Q))
            {
                GameCenter.onUserUseSkillLock(false);
            }

            if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.UpArrow))
            {
                GameCenter.onUserChangeGunValue(true);
            }

            if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.DownArrow))
            {
                GameCenter.onUserChangeGunValue(false);
            }

            if (Input.GetKeyUp(KeyCode.Alpha1) || Input.GetKeyUp(KeyCode.Keypad1))
            {
                if (GameCenter.NowUser.batteryIndex != 0)
                {
                    GameCenter.onUserChangeBattery(0);
                }
            }

            if (Input.GetKeyUp(KeyCode.Alpha2) || Input.GetKeyUp(KeyCode.Keypad2))
            {
                // Battery 1 is chosen only when it isn't already current, the user owns it, and
                // the scene's skill layout has a Triple entry equal to 0.
                if (GameCenter.NowUser.batteryIndex != 1 && GameCenter.NowUser.IsHaveBattery(1) == true && GameCenter.NowSceneSkillLayout.ContainsKey(SkillType.Triple) && GameCenter.NowSceneSkillLayout[SkillType.Triple] == 0)
                {
                    GameCenter.onUserChangeBattery(1);
                }
            }

            // While a fish is locked, the mouse neither moves the aim point nor rotates the gun.
            if (GameCenter.NowFireStatus.isLockFish == false)
            {
                GameCenter.FC.OnSetNowPos(Input.mousePosition);
                GameCenter.onUserRotate(Input.mousePosition);
            }
        }
    }
}
