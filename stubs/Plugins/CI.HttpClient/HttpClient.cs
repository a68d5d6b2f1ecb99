// Stand-in for the CI.HttpClient Unity asset: HTTP requests through System.Net.Http, answered on the main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CI.HttpClient.Core;
using UnityEngine;
using Net = System.Net.Http;

namespace CI.HttpClient
{
	/// <summary>
	/// Each request runs on a worker thread; its callback is handed to the Dispatcher, which runs it
	/// in a frame of the player loop.
	/// </summary>
	public class HttpClient
	{
		static readonly Net.HttpClient client = new Net.HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
		readonly IDispatcher dispatcher = Dispatcher.Instance;

		/// <summary>
		/// Milliseconds before a request is given up.
		/// </summary>
		public int Timeout = 100000;
		public int DownloadBlockSize = 10000;

		public void GetString(Uri uri, Action<HttpResponseMessage<string>> responseCallback)
		{
			Send(new Net.HttpRequestMessage(Net.HttpMethod.Get, uri), responseCallback);
		}

		public void Post(Uri uri, IHttpContent content, Action<HttpResponseMessage<string>> responseCallback, Action<long> uploadStatusCallback)
		{
			Net.HttpRequestMessage request = new Net.HttpRequestMessage(Net.HttpMethod.Post, uri);
			request.Content = new Net.ByteArrayContent(content.ReadAsByteArray());
			request.Content.Headers.ContentType = new Net.Headers.MediaTypeHeaderValue(content.GetContentType());
			Send(request, responseCallback);
		}

		// A reply that is not a success status comes back as an Exception.
		void Send(Net.HttpRequestMessage request, Action<HttpResponseMessage<string>> responseCallback)
		{
			int timeout = Timeout, blockSize = DownloadBlockSize;
			Task.Run(async () =>
			{
				HttpResponseMessage<string> response = new HttpResponseMessage<string>();
				try
				{
					using (CancellationTokenSource cts = new CancellationTokenSource(timeout))
					using (Net.HttpResponseMessage reply = await client.SendAsync(request, Net.HttpCompletionOption.ResponseHeadersRead, cts.Token))
					{
						reply.EnsureSuccessStatusCode();
						MemoryStream body = new MemoryStream();
						byte[] block = new byte[blockSize];
						using (Stream stream = await reply.Content.ReadAsStreamAsync(cts.Token))
						{
							int n;
							while ((n = await stream.ReadAsync(block, 0, block.Length, cts.Token)) > 0)
								body.Write(block, 0, n);
						}
						response.Data = Encoding.UTF8.GetString(body.ToArray());
					}
				}
				catch (Exception e)
				{
					response.Exception = e;
				}
				dispatcher.Enqueue(() => responseCallback(response));
			});
		}
	}

	public class HttpResponseMessage<T>
	{
		public T Data { get; set; }
		public Exception Exception { get; set; }
	}

	public class FormUrlEncodedContent : IHttpContent
	{
		readonly byte[] body;

		public FormUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
		{
			body = Encoding.UTF8.GetBytes(string.Join("&", nameValueCollection.Select(p => WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value))));
		}

		public ContentReadAction ContentReadAction { get { return ContentReadAction.ByteArray; } }

		public long GetContentLength() { return body.Length; }

		public string GetContentType() { return "application/x-www-form-urlencoded"; }

		public Stream ReadAsStream() { return new MemoryStream(body); }

		public byte[] ReadAsByteArray() { return body; }
	}
}

namespace CI.HttpClient.Core
{
	/// <summary>
	/// Runs the queued actions on the main thread, in its Update. Made on first use, which is on the
	/// main thread, and kept across scenes.
	/// </summary>
	public class Dispatcher : MonoBehaviour, IDispatcher
	{
		static Dispatcher instance;
		readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

		public static Dispatcher Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("HttpClientDispatcher");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<Dispatcher>();
				}
				return instance;
			}
		}

		public void Enqueue(Action action)
		{
			queue.Enqueue(action);
		}

		void Update()
		{
			Action action;
			while (queue.TryDequeue(out action))
				action();
		}
	}
}
