// Stand-in for the game's web server (Service/service.php): answers the prize game's five methods in plain text on loopback.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;

/// <summary>
/// Per userId: lives start at 3 and each isWinningPlay takes one (a play with no lives left is
/// refused with -1 and not counted). Rule for prizes: the user's odd-numbered plays win (1st, 3rd,
/// ...), the prizes going round 0 Charger, 1 Usb, 2 Wine, 3 Ham; even plays give -1. The last
/// prize won stays pending until recoverPendingPrize returns and clears it.
/// Answers: getDate "yyyy-MM-dd HH:mm:ss" (the server's clock, or the start date given);
/// hasPendingPrize, recoverPendingPrize and isWinningPlay a prize number, -1 for none;
/// getUserLifeCount the lives left. An unknown method gets 400.
/// </summary>
public class GameServer
{
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

    class User { public int Lives = 3, Plays, Wins, Pending = -1; }

    readonly int port;
    readonly DateTime? date;
    readonly Dictionary<string, User> users = new Dictionary<string, User>();
    HttpListener listener;

    public GameServer(int port, DateTime? date)
    {
        this.port = port;
        this.date = date;
    }

    public void Start()
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        if (listener == null) return;
        listener.Close();
        listener = null;
    }

    void Serve()
    {
        HttpListener l = listener;
        while (l.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = l.GetContext(); }
            catch (Exception) { return; }
            int status = 200;
            string body;
            lock (users)
                body = Answer(ctx.Request.Url.AbsolutePath, ctx.Request.QueryString["method"], ctx.Request.QueryString["userId"] ?? "", ref status);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "text/plain; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }
    }

    string Answer(string path, string method, string userId, ref int status)
    {
        if (path != "/Service/service.php") { status = 404; return "not found"; }
        User u;
        if (!users.TryGetValue(userId, out u)) users[userId] = u = new User();
        switch (method)
        {
            case "getDate": return (date ?? DateTime.Now).ToString(DateFormat, CultureInfo.InvariantCulture);
            case "hasPendingPrize": return u.Pending.ToString(CultureInfo.InvariantCulture);
            case "recoverPendingPrize":
                int prize = u.Pending;
                u.Pending = -1;
                return prize.ToString(CultureInfo.InvariantCulture);
            case "getUserLifeCount": return u.Lives.ToString(CultureInfo.InvariantCulture);
            case "isWinningPlay":
                if (u.Lives == 0) return "-1";
                u.Lives--;
                u.Plays++;
                if (u.Plays % 2 == 0) return "-1";
                u.Pending = u.Wins++ % 4;
                return u.Pending.ToString(CultureInfo.InvariantCulture);
        }
        status = 400;
        return "unknown method";
    }

    public static void Main(string[] args)
    {
        int port = 8090;
        DateTime? date = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
            else if (args[i] == "--date") date = DateTime.ParseExact(args[i + 1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            else { Console.Error.WriteLine("usage: Service [--port N] [--date yyyy-MM-dd]"); Environment.Exit(2); }
        }
        var server = new GameServer(port, date);
        server.Start();
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/Service/service.php; Ctrl+C stops it.");
        var done = new ManualResetEvent(false);
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
        done.WaitOne();
        server.Stop();
    }
}
