using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>A caller of HttpController against a listener on 127.0.0.1 started by the test.</summary>
public class HttpControllerTests : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string url;
	string lastBody, lastType;

	public HttpControllerTests()
	{
		// Port 0 lets the OS pick a free port. The probe is stopped at once so HttpListener can
		// bind that port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// HttpListener prefixes must end in '/'.
		url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		// The thread is marked as background so the server loop cannot keep the test process
		// alive.
		new Thread(Serve) { IsBackground = true }.Start();
		Engine.Reset();
	}

	void Serve()
	{
		// The server thread writes lastBody and lastType. Tests read them only after a completion
		// handler has run.
		try
		{
			while (true)
			{
				var ctx = listener.GetContext();
				lastBody = new StreamReader(ctx.Request.InputStream).ReadToEnd();
				lastType = ctx.Request.ContentType;
				// Only /missing returns 404, which gives the error handlers a failing request to
				// report.
				bool missing = ctx.Request.Url.AbsolutePath == "/missing";
				ctx.Response.StatusCode = missing ? 404 : 200;
				// The reply body is "METHOD path", so a test can check which request was made.
				var reply = Encoding.UTF8.GetBytes(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath);
				ctx.Response.OutputStream.Write(reply, 0, reply.Length);
				ctx.Response.Close();
			}
		}
		catch (Exception) { }
	}

	public void Dispose() => listener.Close();

	static HttpController Controller() => new GameObject("http").AddComponent<HttpController>();

	static void RunUntil(Func<bool> done)
	{
		// Each pass advances one engine frame so the request can finish. The wait gives up after
		// 10 seconds.
		var end = DateTime.Now.AddSeconds(10);
		while (!done() && DateTime.Now < end) { Engine.Frame(); Thread.Sleep(5); }
		// Checking done() again makes a timeout fail the test instead of leaving the fields null.
		Assert.True(done());
	}

	[Fact]
	public void GetCallsCompletionWithTheReply()
	{
		string got = null, err = null;
		Controller().StartGet(w => got = w.text, w => err = w.error, url + "hello");
		RunUntil(() => got != null || err != null);
		Assert.Equal("GET /hello", got);
	}

	[Fact]
	public void GetWithTagHandsTheTagBackAndErrorsGoToTheErrorHandler()
	{
		string okTag = null, errTag = null, error = null;
		var http = Controller();
		http.StartGet((w, t) => okTag = t, (w, t) => errTag = t, url + "ok", "first");
		// The error handler also receives its tag. The error text starts with the status code.
		http.StartGet((w, t) => okTag = "wrong", (w, t) => { errTag = t; error = w.error; }, url + "missing", "second");
		RunUntil(() => okTag != null && errTag != null);
		Assert.Equal("first", okTag);
		Assert.Equal("second", errTag);
		Assert.StartsWith("404", error);
	}

	[Fact]
	public void PostSendsTheFormFields()
	{
		var form = new WWWForm();
		form.AddField("score", 1200);
		form.AddField("name", "usa");
		string got = null, tagged = null;
		var http = Controller();
		http.StartPost(w => got = w.text, w => got = "error " + w.error, url + "post", form);
		RunUntil(() => got != null);
		Assert.Equal("POST /post", got);
		// Fields are sent URL-encoded, in the order they were added.
		Assert.Equal("score=1200&name=usa", lastBody);
		Assert.StartsWith("application/x-www-form-urlencoded", lastType);
		http.StartPost((w, t) => tagged = t, (w, t) => tagged = "error", url + "post", form, "formTag");
		RunUntil(() => tagged != null);
		Assert.Equal("formTag", tagged);
	}

	[Fact]
	public void PostOfAStringSendsItAsUtf8AndReportsErrors()
	{
		string tag = null, error = null;
		var http = Controller();
		// The non-ASCII body must arrive at the server unchanged as UTF-8.
		http.StartPost((w, t) => tag = t, (w, t) => error = w.error, url + "raw", "{\"うさ\":1}", "raw");
		RunUntil(() => tag != null || error != null);
		Assert.Equal("raw", tag);
		Assert.Equal("{\"うさ\":1}", lastBody);
		http.StartPost((w, t) => tag = "wrong", (w, t) => error = t + " " + w.error, url + "missing", "x", "raw2");
		RunUntil(() => error != null);
		Assert.StartsWith("raw2 404", error);
	}
}
