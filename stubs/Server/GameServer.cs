// Stand-in for the game server: answers each API path (its first segment) with the JSON file of
// that name from the given response folders, then the shipped ones; any image path gets a blank
// PNG; every request (method, path, body) is logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
	public sealed class Request
	{
		public string Method, Path, Body;
	}

	public sealed class GameServer : IDisposable
	{
		static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
		readonly HttpListener listener = new HttpListener();
		readonly string[] folders;
		readonly List<Request> requests = new List<Request>();

		public GameServer(params string[] responseFolders)
		{
			folders = responseFolders.Concat(new[] { DefaultResponses }).ToArray();
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(Url);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public string Url { get; }
		public IReadOnlyList<Request> Requests { get { lock (requests) return requests.ToList(); } }
		public static string DefaultResponses { get { return Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "responses"); } }

		void Serve()
		{
			while (listener.IsListening)
			{
				try { Answer(listener.GetContext()); }
				catch (Exception) { }
			}
		}

		void Answer(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath, body;
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			lock (requests) requests.Add(new Request { Method = context.Request.HttpMethod, Path = path, Body = body });
			byte[] data;
			if (path.EndsWith(".png") || path.EndsWith(".jpg"))
			{
				data = blankPng;
				context.Response.ContentType = "image/png";
			}
			else
			{
				string name = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() + ".json";
				string file = folders.Select(f => Path.Combine(f, name)).FirstOrDefault(File.Exists);
				data = file == null ? new byte[0] : File.ReadAllBytes(file);
				context.Response.StatusCode = file == null ? 404 : 200;
				context.Response.ContentType = "application/json";
			}
			context.Response.ContentLength64 = data.Length;
			context.Response.OutputStream.Write(data, 0, data.Length);
			context.Response.Close();
		}

		public void Dispose()
		{
			listener.Close();
		}

		static void Main(string[] args)
		{
			using (var server = new GameServer(args))
			{
				Console.WriteLine(server.Url);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
