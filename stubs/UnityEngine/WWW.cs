// Stand-in for the Unity engine: an HTTP request, done for real with HttpClient. It starts in the constructor
// (GET, or POST of a form); isDone turns true once the answer or a failure has come. A coroutine may yield it.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient sClient = new HttpClient() { Timeout = Timeout.InfiniteTimeSpan };

		private readonly string mUrl;
		private readonly CancellationTokenSource mCancel = new CancellationTokenSource();
		private volatile bool mDone = false;
		private byte[] mBytes = new byte[0];
		private string mError = null;
		private AssetBundle mAssetBundle = null;

		public WWW(string url)
		{
			mUrl = url;
			Start(() => new HttpRequestMessage(HttpMethod.Get, url));
		}

		public WWW(string url, WWWForm form)
		{
			mUrl = url;
			Start(() =>
			{
				HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
				req.Content = new FormUrlEncodedContent(form.mFields);
				return req;
			});
		}

		public bool isDone
		{
			get { return mDone; }
		}

		public override bool keepWaiting
		{
			get { return !mDone; }
		}

		public float progress
		{
			get { return mDone ? 1f : 0f; }
		}

		/// null while the request runs or when it succeeded; else what went wrong (a status such as "404 Not Found").
		public string error
		{
			get { return mDone ? mError : null; }
		}

		public byte[] bytes
		{
			get { return mDone ? mBytes : new byte[0]; }
		}

		public string text
		{
			get
			{
				if (!mDone) return string.Empty;
				string s = Encoding.UTF8.GetString(mBytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		/// The downloaded file opened as an AssetBundle (it holds no engine assets here).
		public AssetBundle assetBundle
		{
			get
			{
				if (!mDone || mError != null) return null;
				if (mAssetBundle == null)
				{
					mAssetBundle = new AssetBundle();
					mAssetBundle.name = mUrl ?? string.Empty;
				}
				return mAssetBundle;
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		public static string UnEscapeURL(string s)
		{
			return WebUtility.UrlDecode(s);
		}

		public void Dispose()
		{
			if (!mDone) mCancel.Cancel();
		}

		/// Sends the request on a worker; a url that is not one ends the request at once with an error.
		private void Start(Func<HttpRequestMessage> makeRequest)
		{
			HttpRequestMessage req;
			try
			{
				req = makeRequest();
			}
			catch (Exception e)
			{
				mError = e.Message;
				mDone = true;
				return;
			}
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage res = await sClient.SendAsync(req, mCancel.Token))
					{
						mBytes = await res.Content.ReadAsByteArrayAsync(mCancel.Token);
						if (!res.IsSuccessStatusCode) mError = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					mError = e.Message;
				}
				finally
				{
					mDone = true;
				}
			});
		}
	}
}
