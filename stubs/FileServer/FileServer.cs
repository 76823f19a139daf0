// Stand-in for the game's file server: answers what AssetBundleUpdator, ObbDownloader and FileManager ask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Serves the files under &lt;folder&gt;/&lt;project&gt;/&lt;model&gt;/ on 127.0.0.1. Beside them it keeps:
///   &lt;path&gt;.&lt;old MD5&gt;.patch  a bsdiff patch turning the file with that MD5 into the served one (not a served file itself);
///   &lt;folder&gt;/&lt;project&gt;/&lt;model&gt;.versions/  the versions.xml of released clients, found by their MD5 for versioncompare_s.
/// Start: dotnet run --project stubs/FileServer -- &lt;folder&gt; &lt;port&gt;
/// </summary>
public class FileServer
{
	private readonly string folder;
	private HttpListener listener;

	public int Port { get; private set; }

	public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

	public FileServer(string folder)
	{
		this.folder = Path.GetFullPath(folder);
	}

	public static void Main(string[] args)
	{
		if (args.Length != 2)
		{
			Console.Error.WriteLine("usage: FileServer <folder> <port>");
			Environment.Exit(2);
		}
		FileServer server = new FileServer(args[0]);
		server.Start(int.Parse(args[1]));
		Console.WriteLine("File server " + server.Url + " serving " + server.folder);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Starts listening; port 0 takes a free loopback port.</summary>
	public void Start(int port)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Port = port;
		listener = new HttpListener();
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			ThreadPool.QueueUserWorkItem(_ => Answer(context));
		}
	}

	private void Answer(HttpListenerContext context)
	{
		HttpListenerResponse response = context.Response;
		try
		{
			byte[] body = Reply(context.Request);
			if (body == null)
			{
				response.StatusCode = 404;
			}
			else
			{
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
			}
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(context.Request.Url + ": " + e);
			response.StatusCode = 500;
		}
		response.Close();
	}

	private byte[] Reply(HttpListenerRequest request)
	{
		string path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
		string project = request.QueryString["project"] + "/" + request.QueryString["model"];
		string model = Under(folder, project);
		switch (path)
		{
			case "latestupdatetime":
				return Directory.Exists(model) ? Text(Url + "\n" + UpdateTime(model)) : null;
			case "versioncompare_s":
				Dictionary<string, string> known = KnownVersions(model, request.QueryString["version"]);
				return known == null ? null : Operations(model, known);
			case "versioncompare":
				MemoryStream post = new MemoryStream();
				request.InputStream.CopyTo(post);
				return Directory.Exists(model) ? Operations(model, ReadList(LZMA.Decompress(post.ToArray()), false)) : null;
			case "filelength":
				string obb = Under(model, request.QueryString["filepath"]);
				return File.Exists(obb) ? Text(Url + project + "/" + request.QueryString["filepath"] + "\n" + new FileInfo(obb).Length) : null;
			case "catrack":
				Console.WriteLine("user action" + request.Url.Query);
				return Text("ok");
		}
		string file = Under(folder, path);
		return File.Exists(file) ? File.ReadAllBytes(file) : null;
	}

	// The full path of a relative one, or null when it leaves the base folder.
	private static string Under(string baseDir, string relative)
	{
		if (baseDir == null || relative == null)
		{
			return null;
		}
		string full = Path.GetFullPath(Path.Combine(baseDir, relative));
		return full.StartsWith(baseDir + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? full : null;
	}

	private static byte[] Text(string text)
	{
		return Encoding.UTF8.GetBytes(text);
	}

	// The latest change of anything under the folder.
	private static string UpdateTime(string model)
	{
		DateTime latest = Directory.GetLastWriteTimeUtc(model);
		foreach (string entry in Directory.GetFileSystemEntries(model, "*", SearchOption.AllDirectories))
		{
			DateTime time = Directory.GetLastWriteTimeUtc(entry);
			if (time > latest)
			{
				latest = time;
			}
		}
		return latest.ToString("yyyyMMddHHmmssfff");
	}

	// The file list of a released client whose versions.xml has the given MD5.
	private static Dictionary<string, string> KnownVersions(string model, string md5)
	{
		if (model == null || !Directory.Exists(model + ".versions"))
		{
			return null;
		}
		foreach (string file in Directory.GetFiles(model + ".versions"))
		{
			byte[] data = File.ReadAllBytes(file);
			if (data.Length >= 9 && Encoding.ASCII.GetString(data, 0, 5) == "PIPLZ")
			{
				data = LZMA.Decompress(data);
			}
			if (Util.md5(data) == md5)
			{
				return ReadList(data, true);
			}
		}
		return null;
	}

	// A path/MD5 list: versions.xml (with magic and its two extra keys) or the versioncompare post.
	private static Dictionary<string, string> ReadList(byte[] data, bool versionsFile)
	{
		MyBinaryReader br = new MyBinaryReader(new MemoryStream(data));
		if (versionsFile)
		{
			br.readInt();
		}
		Dictionary<string, string> list = new Dictionary<string, string>();
		for (int count = br.readInt(); count > 0; count--)
		{
			string path = br.readUTF();
			list[path] = br.readUTF();
		}
		list.Remove("store_update_time");
		list.Remove("last_client_version");
		return list;
	}

	// Reply layout: download URL, count, then per operation: type, path, MD5, file URL, size; compressed as PIPLZ.
	private byte[] Operations(string model, Dictionary<string, string> client)
	{
		List<string[]> ops = new List<string[]>();
		foreach (string file in Directory.GetFiles(model, "*", SearchOption.AllDirectories))
		{
			if (file.EndsWith(".patch"))
			{
				continue;
			}
			string path = Path.GetRelativePath(model, file).Replace('\\', '/');
			string md5 = Util.md5file(file);
			string old;
			bool listed = client.TryGetValue(path, out old);
			client.Remove(path);
			if (listed && old == md5)
			{
				continue;
			}
			string patch = path + "." + old + ".patch";
			ops.Add(listed && File.Exists(Path.Combine(model, patch)) ? new string[] { "patch", path, md5, patch } : new string[] { "update", path, md5, path });
		}
		foreach (KeyValuePair<string, string> gone in client)
		{
			ops.Add(new string[] { "delete", gone.Key, gone.Value, "" });
		}

		MemoryStream ms = new MemoryStream();
		MyBinaryWriter bw = new MyBinaryWriter(ms);
		bw.WriteUTF(Url);
		bw.WriteInt(ops.Count);
		foreach (string[] op in ops)
		{
			for (int i = 0; i < 4; i++)
			{
				bw.WriteUTF(op[i]);
			}
			bw.WriteInt(op[0] == "delete" ? 0 : (int)new FileInfo(Path.Combine(model, op[3])).Length);
		}
		bw.Flush();
		return LZMA.Compress(ms.ToArray());
	}
}
