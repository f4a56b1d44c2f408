// Stand-in for the game's web service (http://service.example/GameService.svc/...) and for
// Facebook's Graph addresses: the engine stand-in sends every request to GAME_SERVER with its path
// and query unchanged, so this server sees the original path.
//
// Usage: dotnet run --project stubs/GameServer -- PORT DATA_FOLDER
//
// It listens on http://127.0.0.1:PORT/ and answers each request, whatever its method, from the
// file in DATA_FOLDER named after the request's path, without the leading and trailing slashes
// and without the query:
//   POST /GameService.svc/SaveUserData      -> DATA_FOLDER/GameService.svc/SaveUserData
//   GET  /GameService.svc/SettingsGetAll/   -> DATA_FOLDER/GameService.svc/SettingsGetAll
//   GET  /v3.0/me?fields=...                -> DATA_FOLDER/v3.0/me
//   GET  /v3.0/100001/picture               -> DATA_FOLDER/v3.0/100001/picture
// Where no such file is, it answers 404 with an empty body.
// The file is sent as it is: a game service file holds what the real service sends, a JSON string
// literal whose content is the JSON ("{\"Request\":[{\"Status\":\"success\"}],\"Table\":[...]}").
// In a text file, $NOW$ and $UTCNOW$, optionally with minutes added or taken ($NOW+1440$,
// $NOW-60$), become the local or UTC time as yyyy-MM-ddTHH:mm:ss, so the sample's event dates and
// server clock stay current.
// Every request is printed to standard output: method, path, query and body.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

public static class Program
{
	static readonly Regex timeToken = new Regex(@"\$(NOW|UTCNOW)([+-][0-9]+)?\$");

	public static int Main(string[] args)
	{
		int port;
		if (args.Length < 2 || !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: dotnet run --project stubs/GameServer -- PORT DATA_FOLDER");
			return 2;
		}
		string root = Path.GetFullPath(args[1]);
		if (!Directory.Exists(root))
		{
			Console.Error.WriteLine("no data folder: " + root);
			return 2;
		}

		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/, answering from " + root);

		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			try
			{
				Answer(context, root);
			}
			catch (Exception e)
			{
				Console.WriteLine("  error: " + e.Message);
				context.Response.Abort();
			}
		}
	}

	static void Answer(HttpListenerContext context, string root)
	{
		HttpListenerRequest request = context.Request;
		string body = string.Empty;
		if (request.HasEntityBody)
		{
			using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding))
			{
				body = reader.ReadToEnd();
			}
		}
		string path = Uri.UnescapeDataString(request.Url.AbsolutePath).Trim('/');
		Console.WriteLine(request.HttpMethod + " /" + path + " query=" + request.Url.Query + " body=" + body);

		HttpListenerResponse response = context.Response;
		string file = Path.GetFullPath(Path.Combine(root, path));
		if (path.Length == 0 || !file.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(file))
		{
			Console.WriteLine("  -> 404");
			response.StatusCode = 404;
			response.Close();
			return;
		}

		byte[] data = File.ReadAllBytes(file);
		if (Array.IndexOf(data, (byte)0) >= 0)
		{
			response.ContentType = data.Length > 1 && data[0] == 0x89 && data[1] == (byte)'P' ? "image/png" : "application/octet-stream";
		}
		else
		{
			string text = timeToken.Replace(Encoding.UTF8.GetString(data), TimeFor);
			data = Encoding.UTF8.GetBytes(text);
			response.ContentType = "application/json; charset=utf-8";
		}
		Console.WriteLine("  -> 200 " + Path.GetRelativePath(root, file) + " (" + data.Length + " bytes)");
		response.StatusCode = 200;
		response.ContentLength64 = data.Length;
		response.OutputStream.Write(data, 0, data.Length);
		response.Close();
	}

	static string TimeFor(Match token)
	{
		DateTime time = token.Groups[1].Value == "UTCNOW" ? DateTime.UtcNow : DateTime.Now;
		if (token.Groups[2].Success)
		{
			time = time.AddMinutes(int.Parse(token.Groups[2].Value));
		}
		return time.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
	}
}
