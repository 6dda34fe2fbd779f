using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for one test: an empty world, the game's statics as at launch, a save folder of
/// its own, and the game's time hosts pointed at the time server replacement on a loopback port.
/// A script exception that the player loop logged fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected static readonly string Root = FindRoot();
	protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected string SaveFile { get { return Path.Combine(SaveDir, "SAVE", "SaveData.bin"); } }
	static Process timeServer;
	static string timeServerUrl;

	protected GameTest()
	{
		StartTimeServer();
		HttpClient.DefaultProxy = new WebProxy(timeServerUrl);
		Relaunch();
		Resources.Root = Path.Combine(Root, "Resources");
		Application.streamingAssetsPath = Path.Combine(Root, "StreamingAssets");
		Application.persistentDataPath = SaveDir;
	}

	public void Dispose()
	{
		Exception[] errors = Host.Exceptions.ToArray();
		Host.Reset();
		if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
		Assert.Empty(errors);
	}

	/// <summary>As a new process: no objects, and every static of the game's own classes back to its value at launch.</summary>
	protected static void Relaunch()
	{
		Host.Reset();
		foreach (FieldInfo f in launch.Keys) f.SetValue(null, launch[f] is Array a ? a.Clone() : launch[f]);
	}
	static readonly Dictionary<FieldInfo, object> launch = typeof(GameControll).Assembly.GetTypes()
		.Where(t => t.Namespace == null && !t.IsDefined(typeof(CompilerGeneratedAttribute)))
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null));

	protected static T Get<T>(object target, string field) { return Host.Get<T>(target, field); }

	/// <summary>A new object holding one component, its empty engine-type inspector fields filled.</summary>
	protected static T Make<T>(string name = null) where T : Component
	{
		T made = null;
		Host.Build(() => made = Host.Fill(new GameObject(name ?? typeof(T).Name).AddComponent<T>()));
		return made;
	}

	/// <summary>The time server can't be reached: its proxy port on this machine is closed.</summary>
	protected static void Offline() { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort()); }
	protected static void Online() { HttpClient.DefaultProxy = new WebProxy(timeServerUrl); }

	/// <summary>The next time request gets this body back, from a one-shot server on this machine that the proxy points at.</summary>
	protected static void Answering(string body)
	{
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		System.Threading.Tasks.Task.Run(() =>
		{
			using (TcpClient client = server.AcceptTcpClient())
			using (NetworkStream stream = client.GetStream())
			{
				stream.Read(new byte[4096], 0, 4096);
				byte[] reply = System.Text.Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
				stream.Write(reply, 0, reply.Length);
			}
			server.Stop();
		});
	}

	static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
		return dir;
	}

	static void StartTimeServer()
	{
		if (timeServer != null) return;
		int port = FreePort();
		string dll = Directory.GetFiles(Path.Combine(Root, "stubs", "TimeServer", "bin"), "TimeServer.dll", SearchOption.AllDirectories).First();
		timeServer = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --urls http://127.0.0.1:" + port) { RedirectStandardOutput = true, UseShellExecute = false });
		AppDomain.CurrentDomain.ProcessExit += (s, e) => timeServer.Kill();
		timeServerUrl = "http://127.0.0.1:" + port;
		HttpClient.DefaultProxy = new WebProxy(timeServerUrl);
		using (HttpClient client = new HttpClient())
		{
			for (int i = 0; i < 100; i++)
			{
				try { client.GetStringAsync("http://time.example/link/get_date.php").Wait(); return; }
				catch (AggregateException) { System.Threading.Thread.Sleep(100); }
			}
		}
		throw new InvalidOperationException("the time server replacement did not start");
	}
}
