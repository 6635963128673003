// Stand-in for the studio's login server, a sign-in and licence service that isn't rebuilt: it
// answers the randomizer with a fresh token and every login with the refusal "x|0". It takes
// requests in proxy form (http_proxy=http://127.0.0.1:PORT) on the loopback port given.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

public static class AccountServer
{
    public static void Main(string[] args)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://*:{args[0]}/");
        listener.Start();
        Console.WriteLine($"account server stand-in on port {args[0]}; every login is refused");
        while (true) Answer(listener.GetContext());
    }

    public static void Answer(HttpListenerContext context)
    {
        var request = context.Request;
        var form = HttpUtility.ParseQueryString(new System.IO.StreamReader(request.InputStream).ReadToEnd());
        var fields = form.AllKeys.Where(key => key != "pw" && key != "pwHash").Select(key => $"{key}={form[key]}");
        Console.WriteLine($"{request.HttpMethod} {request.RawUrl} {string.Join(" ", fields)}");
        var answer = request.Url.AbsolutePath.EndsWith("ran.php") ? Convert.ToHexString(Guid.NewGuid().ToByteArray()) : "x|0";
        var bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }
}
