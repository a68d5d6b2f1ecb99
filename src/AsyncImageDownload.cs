using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

/// <summary>
/// Loads remote pictures (promo events, lobby buttons, shop covers) into NGUI textures. One instance
/// lives for the whole run, made by CreateSingleton at start-up.
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
	public static AsyncImageDownload Instance;

	public static void CreateSingleton ()
	{
		if (Instance == null) {
			GameObject go = new GameObject ("AsyncImageDownload");
			DontDestroyOnLoad (go);
			Instance = go.AddComponent<AsyncImageDownload> ();
		}
	}

	public void SetAsyncImage (string url, UITexture texture)
	{
		StartCoroutine (loadImage (url, texture));
	}

	IEnumerator loadImage (string url, UITexture texture)
	{
		using (UnityWebRequest request = UnityWebRequest.Get (url)) {
			yield return request.Send ();

			if (request.isError) {
				Debug.Log ("[ASYNCIMAGE] Load image failed : " + url + " : " + request.error);
			} else if (texture != null) {
				// The widget may have been destroyed while the picture was loading.
				Texture2D image = new Texture2D (2, 2);
				image.LoadImage (request.downloadHandler.data);
				texture.mainTexture = image;
			}
		}
	}
}
