/*
 * Schedules periodic and delayed work for the game. Each Start/Stop pair drives a named
 * InvokeRepeating loop that polls GameCenter or sends a message through GameCenter.POST.
 * StartCoroutineJob runs a callback after a delay, optionally under an id that can be cancelled.
 * The class also fades the main camera's Bloom in and out, and sends a keep-alive ping whose debug
 * check can switch the client to offline.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class TimerControl : MonoBehaviour {
    /// <summary>
    /// Holds ids of keyed jobs still waiting to fire. An entry is added on start and removed on
    /// cancel or when the callback runs.
    /// </summary>
    public Dictionary<string , bool> actionIdHolder = new Dictionary<string , bool>();
    /// <summary>
    /// Per-id counter raised by each cancel; a missing id reads as 0.
    /// </summary>
    private Dictionary<string , int> actionIdGeneration = new Dictionary<string , int>();

    private void Update() {
    }

    /// <summary>
    /// Loops find their method by name string, so renaming a check method silently stops its loop.
    /// A start delay of 0 makes the first call immediate.
    /// </summary>
    public void StartCheckOrderList() {
        InvokeRepeating( "checkOrderList" , 0f , 3f );
    }
    public void StopCheckOrderList() {
        if( IsInvoking( "checkOrderList" ) ) {
            CancelInvoke( "checkOrderList" );
        }
    }
    private void checkOrderList() {
        GameCenter.onRetryCheckOrder();
    }


    public void StartCheckMoney() {
        StartCoroutine( checkMoney() );
    }
    IEnumerator checkMoney() {
        yield return new WaitForSeconds( 1.0f );
        GameCenter.POST.MsgOut( NetMessageType.BankLeave );
    }


    public void StartCheckRobotNeed() {
        InvokeRepeating( "checkRobotNeed" , 0f , 5.0f );
    }
    public void StopCheckRobotNeed() {
        if( IsInvoking( "checkRobotNeed" ) ) {
            CancelInvoke( "checkRobotNeed" );
        }
    }
    private void checkRobotNeed() {
        int robotID = -1;
        // The check overwrites robotID; a robot is activated only when the check returns true.
        if( GameCenter.onCheckRobotNeed( out robotID ) ) {
            GameCenter.onActiveRobot( robotID );
        }
    }



    public void StartCheckRoomCount() {
        InvokeRepeating( "checkRoomCount" , 0f , 120f );
    }
    public void StopCheckRoomCount() {
        if( IsInvoking( "checkRoomCount" ) ) {
            CancelInvoke( "checkRoomCount" );
        }
    }
    private void checkRoomCount() {
        GameCenter.POST.MsgOut( NetMessageType.RoomCountNew );
    }

    public void StartCheckUserNotify() {
        InvokeRepeating( "checkUserNotify" , 0f , 3f );
    }
    public void StopCheckUserNotify() {
        if( IsInvoking( "checkUserNotify" ) ) {
            CancelInvoke( "checkUserNotify" );
        }
    }
    private void checkUserNotify() {
        GameCenter.CheckUserNotifySign();
    }

    public void StartCheckBriberyPrizeProgress() {
        InvokeRepeating( "checkBriberyPrizeProgress" , 0f , 1f );
    }
    public void StopCheckBriberyPrizeProgress() {
        if( IsInvoking( "checkBriberyPrizeProgress" ) ) {
            CancelInvoke( "checkBriberyPrizeProgress" );
        }
    }
    private void checkBriberyPrizeProgress() {
        GameCenter.UserOnBriberyPrizeUpdate();
    }

    public void StartCheckUserItem() {
        InvokeRepeating( "checkUserItem" , 0f , 300f );
    }
    public void StopCheckUserItem() {
        if( IsInvoking( "checkUserItem" ) ) {
            CancelInvoke( "checkUserItem" );
        }
    }
    private void checkUserItem() {
        GameCenter.POST.MsgOut( NetMessageType.ItemList );
    }



    /// <summary>
    /// The int delay converts to float for WaitForSeconds; these untagged jobs cannot be cancelled.
    /// </summary>
    public void StartCoroutineJob( int waitSeconds , Action callback ) {
        StartCoroutine( delayJob( waitSeconds , callback ) );
    }
    IEnumerator delayJob( int waitSeconds , Action callback ) {
        yield return new WaitForSeconds( waitSeconds );
        callback();
    }

    public void StartCoroutineJob( float waitSeconds , Action callback ) {
        StartCoroutine( delayJob( waitSeconds , callback ) );
    }
    IEnumerator delayJob( float waitSeconds , Action callback ) {
        yield return new WaitForSeconds( waitSeconds );
        callback();
    }

    /// <summary>
    /// Captures the id's current generation. Example: start "A" (gen 0), cancel (gen 1), start "A"
    /// again (captures 1); the first coroutine wakes, sees 0 ≠ 1 and skips, while the second fires.
    /// </summary>
    public void StartCoroutineJob( float waitSeconds , Action callback , string actionId ) {
        if( !actionIdHolder.ContainsKey( actionId ) ) {
            actionIdHolder.Add( actionId , true );
        }

        int generation;
        actionIdGeneration.TryGetValue( actionId , out generation );
        StartCoroutine( delayJobWithId( waitSeconds , callback , actionId , generation ) );
    }

    public void CancelCoroutineJob( string actionId ) {
        if( actionIdHolder.ContainsKey( actionId ) ) {
            actionIdHolder.Remove( actionId );
        }
        int generation;
        actionIdGeneration.TryGetValue( actionId , out generation );
        // Raised even for an id that was never started, so a later start captures the new value.
        actionIdGeneration[actionId] = generation + 1;
    }

    IEnumerator delayJobWithId( float waitSeconds , Action callback , string actionId , int generation ) {
        yield return new WaitForSeconds( waitSeconds );
        int current;
        actionIdGeneration.TryGetValue( actionId , out current );
        // Two starts without a cancel both capture the same generation, but only the first to wake
        // finds the holder entry, so just one callback runs.
        if( current == generation && actionIdHolder.ContainsKey( actionId ) ) {
            actionIdHolder.Remove( actionId );
            callback();
        }
    }

    public void StartBloomEffectIn() {
        // StopCoroutine by name stops only coroutines started by name, which is why both fades use
        // strings. Stopping the opposite fade keeps two fades from changing the intensity
        // together.
        StopCoroutine( "bloomEffectOut" );
        StartCoroutine( "bloomEffectIn" );
    }
    public void StartBloomEffectOut() {
        StopCoroutine( "bloomEffectIn" );
        StartCoroutine( "bloomEffectOut" );
    }
    IEnumerator bloomEffectIn() {
        Bloom bloom = Camera.main.GetComponent<Bloom>();
        bloom.bloomIntensity = 0.0f;
        bloom.enabled = true;

        // 55 steps of 0.01 reach about 0.55. Each wait resumes no earlier than the next frame, so
        // the fade lasts at least 0.55 seconds and longer at low frame rates.
        for( int a = 0 ; a < 55 ; a++ ) {
            bloom.bloomIntensity += 0.01f;
            yield return new WaitForSeconds( 0.01f );
        }

        // Sets the end value exactly, dropping float error from the 55 additions.
        bloom.bloomIntensity = 0.55f;
    }
    IEnumerator bloomEffectOut() {
        Bloom bloom = Camera.main.GetComponent<Bloom>();
        bloom.bloomIntensity = 0.55f;

        for( int a = 0 ; a < 55 ; a++ ) {
            bloom.bloomIntensity -= 0.01f;
            yield return new WaitForSeconds( 0.01f );
        }

        bloom.bloomIntensity = 0.0f;
        bloom.enabled = false;
    }

    public void StartGetPrizePool() {
        // Cancelling first keeps a restart from stacking a second 60-second schedule.
        if( IsInvoking( "getPrizePool" ) ) {
            CancelInvoke( "getPrizePool" );
        }
        InvokeRepeating( "getPrizePool" , 0f , 60f );
    }

    public void StopGetPrizePool() {
        if( IsInvoking( "getPrizePool" ) ) {
            CancelInvoke( "getPrizePool" );
        }
    }

    public void getPrizePool() {
        GameCenter.POST.MsgOut( NetMessageType.JackPool , new string[] { string.Empty } );
    }

    public void StartSocketKeepAlive() {
        if( IsInvoking( "socketKeepAlive" ) ) {
            CancelInvoke( "socketKeepAlive" );
        }
        InvokeRepeating( "socketKeepAlive" , 0f , 10f );
    }

    public void StopSocketKeepAlive() {
        if( IsInvoking( "socketKeepAlive" ) ) {
            CancelInvoke( "socketKeepAlive" );
        }
    }

    public void socketKeepAlive() {

        GameCenter.POST.MsgOut( NetMessageType.Ping);

        if( GameCenter.RUNDEBUG != null ) {
            // The callback marks the client offline, passes the current scene state to
            // SystemConnectionStatus, then runs GameCenter's offline handling.
            GameCenter.RUNDEBUG.checkTime( 10000, 3, () =>
            {
                GameCenter.IsOnStateOffline = true;
                GameCenter.SystemConnectionStatus.triggerOffline(GameCenter.NowSceneType, GameCenter.NowDetailSceneType, GameCenter.IsPvpGameScene());
                GameCenter.NetworkOnOffline();
            });
        }


    }

}
