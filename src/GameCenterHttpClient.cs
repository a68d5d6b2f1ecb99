/*
 * Sends one HTTP request through the CI.HttpClient library and reports the result through two
 * callbacks: the response text goes to worker, and any exception goes to supervisor. HttpCall
 * reads an optional settings dictionary keyed by GameCenterHttpClientParamType to set the timeout,
 * download block size, POST mode and form fields. It then issues either a form-encoded POST or a
 * plain GET to the given URI.
 */
using UnityEngine;
using System;
using System.Text;
using LitJson;
using System.Collections.Generic;
using CI.HttpClient;

public class GameCenterHttpClient
{
    /// <summary>
    /// Http网络访问 基于 HttpClient4.0
    /// </summary>
    public static void HttpCall(string uri, Action<string> worker, 
                                    Action<Exception> supervisor, Dictionary<GameCenterHttpClientParamType, object> param = null)
    {
        // A new client is built on every call, so the settings applied below affect only this
        // request.
        HttpClient client = new HttpClient () ;
        bool ispost = false;
        // Starts empty, so a POST with no PostData entry sends an empty form; a PostData entry
        // replaces this dictionary rather than merging into it.
        var paramDic = new Dictionary<string, string>();
        if (param != null)
        {
            foreach (var pair in param)
            {
                switch (pair.Key)
                {
                    case GameCenterHttpClientParamType.TimeOut:
                        // Values are unboxed with direct casts, so each must hold exactly the
                        // expected type (a boxed int here); any other type throws
                        // InvalidCastException before a request is sent.
                        client.Timeout = (int)pair.Value;
                        break;
                    case GameCenterHttpClientParamType.DownloadBlockSize:
                        client.DownloadBlockSize = (int)pair.Value;
                        break;
                    case GameCenterHttpClientParamType.IsPost:
                        ispost = (bool)pair.Value;
                        break;
                    case GameCenterHttpClientParamType.PostData:
                        paramDic = (Dictionary<string, string>)pair.Value;
                        break;
                }
            }
        }

        if (ispost)
        {
            var Form = new FormUrlEncodedContent(paramDic);
            client.Post(new Uri(uri), Form, r =>
                {
                    if (r.Exception != null)
                    {
                        supervisor(r.Exception);
                    }
                    else
                    {
                        worker(r.Data);
                    }
                }, 
                null);
        }
        else
        {
            client.GetString (new Uri (uri), r => {
                if (r.Exception != null)
                {
                    supervisor (r.Exception);
                }
                else
                {
                    worker (r.Data);
                }
            });
        }
    }
}
