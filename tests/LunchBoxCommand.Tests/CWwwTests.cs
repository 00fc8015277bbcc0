using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// CWww set up on a GameObject and driven by frames, against a listener opened on 127.0.0.1.
/// </summary>
public class CWwwTests : IDisposable
{
	private readonly HttpListener mListener = new HttpListener();
	private readonly string mUrl;

	public CWwwTests()
	{
		Engine.Reset();
		// Port 0 lets the OS pick a free port. The probe is then stopped so the listener can take
		// that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		mUrl = "http://127.0.0.1:" + port + "/api/";
		mListener.Prefixes.Add(mUrl);
		mListener.Start();
	}

	public void Dispose()
	{
		Engine.Reset();
		mListener.Close();
	}

	/// <summary>Runs frames until the condition holds or the seconds have passed.</summary>
	private static void runFrames(Func<bool> until, double seconds)
	{
		Stopwatch sw = Stopwatch.StartNew();
		// Each pass runs one frame of 1/30 s and sleeps 10 ms so the network side can progress.
		// The loop stops on the condition or at the wall-clock limit, and the caller checks the
		// outcome.
		while (!until() && sw.Elapsed.TotalSeconds < seconds)
		{
			Engine.RunFrame(1f / 30f);
			Thread.Sleep(10);
		}
	}

	[Fact]
	public void FormRequestReachesTheServerAndItsReplyReachesOnFinished()
	{
		string method = null;
		string posted = null;
		// GetContext blocks until CWww's request arrives, so the server side runs on a pool
		// thread.
		Task serve = Task.Run(() =>
		{
			HttpListenerContext ctx = mListener.GetContext();
			method = ctx.Request.HttpMethod;
			using (StreamReader reader = new StreamReader(ctx.Request.InputStream))
			{
				posted = reader.ReadToEnd();
			}
			byte[] reply = System.Text.Encoding.UTF8.GetBytes("{\"result\":\"SUCCESS\"}");
			ctx.Response.OutputStream.Write(reply, 0, reply.Length);
			ctx.Response.Close();
		});

		GameObject go = new GameObject("CWww");
		CWww.SetUp(go, "1.2.3");
		string finished = null;
		uint gid = CWww.Request(mUrl + "user/login", new CWww.Param[] { new CWww.Param("uuid", "a b&c") }, (CWww.OnFinished)(res => finished = res));
		Assert.NotEqual(0u, gid);

		runFrames(() => finished != null, 10);

		Assert.True(serve.IsCompleted);
		Assert.Equal("POST", method);
		// The form carries the caller's field, escaped, and the app version SetUp was given.
		Assert.Contains("uuid=a+b%26c", posted);
		Assert.Contains("app_ver=1.2.3", posted);
		Assert.Equal("{\"result\":\"SUCCESS\"}", finished);
		Assert.True(CWww.IsFinished(gid));
		Assert.False(CWww.IsTimeout(gid));
		Assert.Equal("{\"result\":\"SUCCESS\"}", CWww.GetText(gid));
	}

	[Fact]
	public void RequestThatIsNeverAnsweredTimesOutWithAnEmptyString()
	{
		// The listener takes the request and never answers.
		Task.Run(() => mListener.GetContext());

		GameObject go = new GameObject("CWww");
		CWww.SetUp(go);
		// With a one-second limit and a listener that never answers, OnFinished gets an empty
		// string, GetText stays null and IsTimeout holds.
		CWww.SetTimeOut(1);
		string finished = null;
		uint gid = CWww.Request(mUrl + "user/login", new CWww.Param[0], (CWww.OnFinished)(res => finished = res));

		runFrames(() => finished != null, 10);

		Assert.Equal(string.Empty, finished);
		Assert.True(CWww.IsFinished(gid));
		Assert.True(CWww.IsTimeout(gid));
		Assert.Null(CWww.GetText(gid));
	}
}
