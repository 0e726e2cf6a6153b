using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// An HTTP server on 127.0.0.1 for one test: it serves Files by path with Range requests, echoes a
/// POST's body and logs each request as "path range body". Fault may change what is sent: null
/// answers 500, fewer bytes cut the response off; Chunked sends no length.
/// </summary>
public sealed class LocalServer : IDisposable
{
	private readonly HttpListener _listener = new HttpListener();
	public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
	public readonly List<string> Requests = new List<string>();
	public Func<byte[], byte[]> Fault;
	public bool Chunked;
	public readonly string Url;

	public LocalServer()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		_listener.Prefixes.Add(Url);
		_listener.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				var context = await _listener.GetContextAsync();
				_ = Task.Run(() => Answer(context));
			}
		});
	}

	private void Answer(HttpListenerContext c)
	{
		string body = new StreamReader(c.Request.InputStream).ReadToEnd(), range = c.Request.Headers["Range"];
		lock (Requests)
			Requests.Add(c.Request.Url.AbsolutePath + " " + range + " " + body);
		byte[] data;
		Files.TryGetValue(c.Request.Url.AbsolutePath, out data);
		if (c.Request.HttpMethod == "POST")
			data = System.Text.Encoding.UTF8.GetBytes(body);
		byte[] sent = data == null ? null : data.Skip(range == null ? 0 : int.Parse(range.Substring(6).TrimEnd('-'))).ToArray();
		int length = sent == null ? 0 : sent.Length;
		if (Fault != null && sent != null)
			sent = Fault(sent);
		c.Response.StatusCode = sent == null ? (data == null ? 404 : 500) : range == null ? 200 : 206;
		if (sent != null)
		{
			if (Chunked)
				c.Response.SendChunked = true;
			else
				c.Response.ContentLength64 = length;
			c.Response.OutputStream.Write(sent, 0, sent.Length);
		}
		if (sent != null && sent.Length < length)
			c.Response.Abort();
		else
			c.Response.Close();
	}

	/// <summary>Runs frames, with short sleeps for work on other threads, until done holds.</summary>
	public static void StepUntil(Func<bool> done)
	{
		for (int i = 0; i < 1000 && !done(); i++)
		{
			Engine.Step();
			Thread.Sleep(5);
		}
		Assert.True(done());
	}

	public void Dispose()
	{
		_listener.Abort();
	}
}
