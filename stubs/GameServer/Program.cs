// Stand-in for the game's web endpoints (date.php and GSV.php), a small HTTP server on 127.0.0.1.
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;

static class Program {
	static int Main(string[] args){
		string portText = Array.Find(args, a => !a.StartsWith("--")) ?? Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8787";
		string fixedDate = Environment.GetEnvironmentVariable("GAME_SERVER_DATE");
		string version = Environment.GetEnvironmentVariable("GAME_SERVER_VERSION") ?? "6";
		DateTime date = DateTime.MinValue;
		if(!string.IsNullOrEmpty(fixedDate) && !DateTime.TryParse(fixedDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)){
			Console.Error.WriteLine("GAME_SERVER_DATE is not a date: " + fixedDate);
			return 2;
		}
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(portText) + "/");
		listener.Start();
		Console.WriteLine("listening on 127.0.0.1:" + int.Parse(portText));
		if(Array.IndexOf(args, "--until-stdin-closes") >= 0){
			new Thread(() => { while(Console.In.ReadLine() != null){} Environment.Exit(0); }) { IsBackground = true }.Start();
		}
		while(true){
			HttpListenerContext ctx = listener.GetContext();
			string path = ctx.Request.Url.AbsolutePath;
			string body = null;
			if(ctx.Request.HttpMethod == "GET" && path == "/game/date.php"){
				DateTime now = string.IsNullOrEmpty(fixedDate) ? DateTime.Now : date;
				body = now.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
			}else if(ctx.Request.HttpMethod == "GET" && path == "/game/GSV.php"){
				body = version;
			}
			ctx.Response.StatusCode = body == null ? 404 : 200;
			byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}
}
