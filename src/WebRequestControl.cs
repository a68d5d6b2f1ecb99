/*
 * Runs HTTP GET and POST requests as coroutines, each paired with a timeout coroutine under a
 * fresh GUID key. Whichever side finishes first stops the other and removes the pair before
 * reporting through onSuccess or onFail. The login method builds a login query from stored
 * connection settings and sends it through that path with a 5-second timeout. A zero status
 * confirms the login; any other status raises a counter that picks the server address for the next
 * attempt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public class WebRequestControl : MonoBehaviour {
    /// <summary>
    /// Created lazily on the first request; an entry lives until one side of its pair finishes.
    /// </summary>
    private Dictionary<string, HttpIEnumeratorSet> HttpIEnumeratorSetList;
    /// <summary>
    /// Index passed to GetServerAddress. It resets to 0 on an accepted login and rises on each
    /// non-zero status; transport errors and timeouts leave it unchanged.
    /// </summary>
    private int loginRetryCount;

    // Update is called once per frame
    private void Update() {

    }


    public void StartHttpRequest(string url, Action<string> onSuccess, Action<string> onFail, int timeOut, bool isPost = false, WWWForm form = null) {
        if( HttpIEnumeratorSetList == null ) {
            HttpIEnumeratorSetList = new Dictionary<string , HttpIEnumeratorSet>();
        }

        // A new GUID per call keeps keys unique, so Add cannot collide even for identical URLs.
        string keyName = Guid.NewGuid().ToString();


        IEnumerator request;
        if( isPost ) {
            request = postText( url , onSuccess , onFail , keyName , form );
        }
        else {
            request = getText( url , onSuccess , onFail , keyName );
        }

        IEnumerator timeController = onTimeout( timeOut , onFail , keyName );

        HttpIEnumeratorSet enumSet = new HttpIEnumeratorSet();
        enumSet.request = request;
        enumSet.timeOut = timeController;

        HttpIEnumeratorSetList.Add( keyName , enumSet );

        // With timeOut 5, a response after 2 seconds stops the timeout and reports the result; no
        // response by 5 seconds stops the request and reports "Time Out!".
        StartCoroutine( request );

        StartCoroutine( timeController );
    }

    IEnumerator getText(string url, Action<string> onSuccess, Action<string> onFail, string guid) {
        using( UnityWebRequest request = UnityWebRequest.Get( url ) ) {
            yield return request.Send();

            // Stops the paired timeout before any callback runs, so this request cannot also fail
            // with "Time Out!".
            onStopCoroutine( guid , true );

            if( request.isError ) {
                if( onFail != null ) {
                    onFail( request.error );
                }
                else {
                    Debug.Log( "[WEBREQUEST] Error on UnityWebRequest Get : " + request.error );
                }

            }
            else {
                if( onSuccess != null ) {
                    onSuccess( request.downloadHandler.text );
                }
                else {
                    Debug.Log( "[WEBREQUEST] Success on UnityWebRequest Get! " );
                }

            }
        }
    }

    IEnumerator postText(string url, Action<string> onSuccess, Action<string> onFail, string guid, WWWForm form) {
        using( UnityWebRequest request = UnityWebRequest.Post( url , form ) ) {
            yield return request.Send();

            onStopCoroutine( guid , true );

            if( request.isError ) {
                if( onFail != null ) {
                    onFail( request.error );
                }
                else {
                    Debug.Log( "[WEBREQUEST] Error on UnityWebRequest Post : " + request.error );
                }

            }
            else {
                if( onSuccess != null ) {
                    onSuccess( request.downloadHandler.text );
                }
                else {
                    Debug.Log( "[WEBREQUEST] Success on UnityWebRequest Post! " );
                }

            }
        }
    }

    IEnumerator onTimeout(int timeOut, Action<string> onFail, string guid) {
        yield return new WaitForSeconds( timeOut );

        // Stops the request coroutine so its callbacks never run after the timeout has reported.
        onStopCoroutine( guid , false );

        if( onFail != null ) {
            onFail( "Time Out!" );
        }
        else {
            Debug.Log( "[WEBREQUEST] Error on UnityWebRequest : Time Out" );
        }
    }

    /// <summary>
    /// Request coroutines pass true to stop the timeout; the timeout passes false to stop the
    /// request. A missing key means the other side already finished, and nothing happens.
    /// </summary>
    private void onStopCoroutine(string guid, bool cancelTimeout = false) {
        if( HttpIEnumeratorSetList.ContainsKey( guid ) ) {
            HttpIEnumeratorSet enumTobeStopped = HttpIEnumeratorSetList[guid];

            if( cancelTimeout ) {
                if( enumTobeStopped.timeOut != null ) {
                    StopCoroutine( enumTobeStopped.timeOut );
                }
            }
            else {
                if( enumTobeStopped.request != null ) {
                    StopCoroutine( enumTobeStopped.request );
                }
            }

            HttpIEnumeratorSetList.Remove( guid );
        }
    }

    // 核心登入要求相關
    public void ResetLoginRetryCount() {
        loginRetryCount = 0;
    }

    public void TriggerEvrotixLogin(Action onSuccess, Action onFail, int retryCount) {
        string mid = GameCenter.NowBranchSetting.GetServerSetting( "Mid" );
        string sid = GameCenter.NowBranchSetting.GetServerSetting( "Sid" );

        // Missing Mid or Sid settings are sent as "0".
        mid = mid == null ? "0" : mid;
        sid = sid == null ? "0" : sid;

        System.Text.StringBuilder resultString = new System.Text.StringBuilder();
        resultString.Append( GameCenter.NowBranchSetting.GetServerAddress( loginRetryCount ) );
        resultString.Append( "login?" );

        // SMS logins send the phone number as both user_name and nickname, and the phone code as
        // password. Other logins send the typed name, URL-escaped and empty when null, with the
        // stored password and nickname; only that name is escaped.
        if(GameCenter.SystemConnectionStatus.storePlatType == LoginPlatType.SMS) {
            resultString.Append( "user_name=" ).Append( GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber ).Append( "&" )
          .Append( "password=" ).Append( GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode ).Append( "&" )
          .Append( "mac=" ).Append( GameCenter.SystemConnectionStatus.storeUDID ).Append( "&" )
          .Append( "plat_type=" ).Append( GameCenter.GetLoginPlatSign( GameCenter.SystemConnectionStatus.storePlatType ) ).Append( "&" )
          .Append( "nickname=" ).Append( GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber ).Append( "&" )
          .Append( "mid=" ).Append( mid ).Append( "&" )
          .Append( "sid=" ).Append( sid ).Append( "&" )
          .Append( "deviceType=" ).Append( GameCenter.SystemConnectionStatus.storeDeviceType ).Append( "&" )
          .Append( "version=" ).Append( GameCenter.NowBranchSetting.iosNowVersion );

        } else {
            resultString.Append( "user_name=" ).Append( WWW.EscapeURL( GameCenter.SystemConnectionStatus.storeUserInfo.userInputName ?? "" ) ).Append( "&" )
            .Append( "password=" ).Append( GameCenter.SystemConnectionStatus.storeUserInfo.userPass ).Append( "&" )
            .Append( "mac=" ).Append( GameCenter.SystemConnectionStatus.storeUDID ).Append( "&" )
            .Append( "plat_type=" ).Append( GameCenter.GetLoginPlatSign( GameCenter.SystemConnectionStatus.storePlatType ) ).Append( "&" )
            .Append( "nickname=" ).Append( GameCenter.SystemConnectionStatus.storeUserInfo.userNickName ).Append( "&" )
            .Append( "mid=" ).Append( mid ).Append( "&" )
            .Append( "sid=" ).Append( sid ).Append( "&" )
            .Append( "deviceType=" ).Append( GameCenter.SystemConnectionStatus.storeDeviceType ).Append( "&" )
            .Append( "version=" ).Append( GameCenter.NowBranchSetting.iosNowVersion );
        }


        this.StartHttpRequest( resultString.ToString() , 
        ( response ) => {
            try {
                LoginServerStatus configObj = JsonUtility.FromJson<LoginServerStatus>( response );
                // Example: two rejected logins leave loginRetryCount at 2, so the next call builds
                // its URL from GetServerAddress(2).
                if( configObj.status == 0 ) {

                    Debug.Log( "[WEBREQUEST] Client IP : " + configObj.loginip );

                    GameCenter.SystemConnectionStatus.triggerConfirmLogin( configObj );
                    loginRetryCount = 0;
                    onSuccess();
                }
                else {
                    loginRetryCount++;
                    if( onFail != null ) {
                        onFail();
                    }
                }
            }
            catch( Exception ) {
                // A JSON parse failure is rethrown inside the request coroutine, so neither
                // onSuccess nor onFail runs.
                throw;
            }
        } , ( response ) => {
            if( onFail != null ) {
                onFail();
            }
        } , 5);
    }
}

/// <summary>
/// Keeps both enumerators of one request so either can be stopped by reference with StopCoroutine.
/// </summary>
public class HttpIEnumeratorSet {
    public IEnumerator request;
    public IEnumerator timeOut;
}
