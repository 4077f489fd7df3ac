// Stand-in for the game's online servers, which can't be had here: one HTTP listener on port 80
// answers the highscore pages (readHighscore.php, writeHighscore.php) and the feedback page
// (feedback.php). /etc/hosts points their host names at 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class GameServers {
	// "name:score;name:score;" as readHighscore answers it; empty when none is stored.
	public string highscores = string.Empty;
	public readonly List<KeyValuePair<string, string>> feedback = new List<KeyValuePair<string, string>>();
	readonly HttpListener listener = new HttpListener();

	public static void Main() {
		new GameServers().Start();
		Console.WriteLine("game servers listening on port 80");
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start() {
		listener.Prefixes.Add("http://+:80/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	void Serve() {
		while (listener.IsListening) {
			HttpListenerContext context;
			try { context = listener.GetContext(); } catch (Exception) { return; }
			// A Stop while a request is under way leaves nothing to answer to.
			try { Handle(context); } catch (Exception) { }
		}
	}

	void Handle(HttpListenerContext context) {
		string body = new StreamReader(context.Request.InputStream).ReadToEnd();
		string answer;
		lock (this) {
			answer = Answer(context.Request.Url.AbsolutePath, Parse(body));
		}
		byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "not found");
		context.Response.StatusCode = answer == null ? 404 : 200;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	string Answer(string path, Dictionary<string, string> form) {
		if (path.EndsWith("/readHighscore.php")) return highscores;
		if (path.EndsWith("/writeHighscore.php")) {
			highscores = form.ContainsKey("highscore") ? form["highscore"] : string.Empty;
			return "stored";
		}
		if (path.EndsWith("/feedback.php")) {
			string name = form.ContainsKey("name") ? form["name"] : string.Empty, msg = form.ContainsKey("msg") ? form["msg"] : string.Empty;
			feedback.Add(new KeyValuePair<string, string>(name, msg));
			return name + ": " + msg;
		}
		return null;
	}

	static Dictionary<string, string> Parse(string body) {
		var fields = new Dictionary<string, string>();
		foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)) {
			string[] kv = pair.Split(new[] { '=' }, 2);
			fields[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty;
		}
		return fields;
	}
}
