// Stand-in for the contest entry server that FormScript posts the entry form to.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
var listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
listener.Start();
Console.WriteLine("contest server on http://127.0.0.1:" + port + "/contests/entry-form");
while (true) {
	var ctx = listener.GetContext();
	var req = ctx.Request;
	int status = 404;
	string answer = "not found";
	if (req.HttpMethod == "POST" && req.Url.AbsolutePath == "/contests/entry-form") {
		string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
		var fields = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(pair => {
			string[] kv = pair.Split('=', 2);
			string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
			return Decode(kv[0]) + "=" + (kv.Length > 1 ? Decode(kv[1]) : "");
		});
		Console.WriteLine("entry: " + string.Join(" ", fields));
		status = 200;
		answer = "ok";
	}
	byte[] bytes = Encoding.UTF8.GetBytes(answer);
	ctx.Response.StatusCode = status;
	ctx.Response.ContentLength64 = bytes.Length;
	ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
	ctx.Response.Close();
}
