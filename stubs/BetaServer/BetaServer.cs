// Stand-in for the beta-access server: it never grants access. /beta/check/... answers
// {"status":"noReg"} and /beta/register/... {"status":"badCode"}. The game reaches it as an HTTP
// proxy (http_proxy), so it takes requests for any host name on the port given as its argument.
using System;
using System.Net;
using System.Text;
using System.Threading;

public static class BetaServer
{
	public static HttpListener Start(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://+:" + port + "/");
		listener.Start();
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (HttpListenerException) { return; }
				catch (ObjectDisposedException) { return; }
				string path = context.Request.Url.AbsolutePath;
				string status = path.StartsWith("/beta/check/") ? "noReg" : path.StartsWith("/beta/register/") ? "badCode" : null;
				context.Response.StatusCode = status == null ? 404 : 200;
				byte[] body = Encoding.UTF8.GetBytes(status == null ? string.Empty : "{\"status\":\"" + status + "\"}");
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	public static void Main(string[] args)
	{
		Start(int.Parse(args[0]));
		Console.WriteLine("beta stand-in listening on port " + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}
}
