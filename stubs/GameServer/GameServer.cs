// Stands in for the maker's game server: a small HttpListener on this machine. The date page answers now
// ("yyyy-MM-dd H:mm:ss"); the rank page takes a form post (imie, name, score), keeps each device's best score and
// answers {"code":0,"toplist":[row...],"rangelist":[row...]}, row {"me":0|1,"rank":n,"name":"..","score":n}:
// the five best, and the poster with up to two rows either side; a post without imie or score gets {"code":1}.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public static class GameServer
{
    class Player { public string Imie, Name; public int Score; }

    static readonly object gate = new object();
    static readonly List<Player> players = new List<Player>();
    static HttpListener listener;
    static string datePath, rankPath;

    // Starts the server at those URLs (once; later calls do nothing).
    public static void Start(string dateUrl, string rankUrl)
    {
        lock (gate)
        {
            if (listener != null)
                return;
            Uri date = new Uri(dateUrl), rank = new Uri(rankUrl);
            datePath = date.AbsolutePath;
            rankPath = rank.AbsolutePath;
            listener = new HttpListener();
            foreach (string prefix in new[] { date.GetLeftPart(UriPartial.Authority) + "/", rank.GetLeftPart(UriPartial.Authority) + "/" }.Distinct())
                listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start(listener);
        }
    }

    // Stops it (the game's requests then fail as with no network).
    public static void Stop()
    {
        lock (gate)
        {
            if (listener != null)
                listener.Close();
            listener = null;
        }
    }

    // Forgets every score.
    public static void Clear()
    {
        lock (gate)
            players.Clear();
    }

    static void Serve(object state)
    {
        HttpListener server = (HttpListener)state;
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = server.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            string path = context.Request.Url.AbsolutePath, reply = null;
            if (path == datePath)
                reply = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss", CultureInfo.InvariantCulture);
            else if (path == rankPath && context.Request.HttpMethod == "POST")
                reply = Rank(Form(context.Request));
            context.Response.StatusCode = reply == null ? 404 : 200;
            byte[] body = Encoding.UTF8.GetBytes(reply ?? "not found");
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    static string Rank(Dictionary<string, string> form)
    {
        string imie, name, score;
        int points;
        if (!form.TryGetValue("imie", out imie) || !form.TryGetValue("score", out score) || !int.TryParse(score, out points))
            return "{\"code\":1}";
        form.TryGetValue("name", out name);
        lock (gate)
        {
            Player poster = players.Find(p => p.Imie == imie);
            if (poster == null)
                players.Add(poster = new Player { Imie = imie });
            poster.Name = name ?? string.Empty;
            poster.Score = Math.Max(poster.Score, points);
            List<Player> ranked = players.OrderByDescending(p => p.Score).ToList();   // stable: ties keep the first poster first
            int at = ranked.IndexOf(poster), from = Math.Max(0, Math.Min(at - 2, ranked.Count - 5));
            return JsonSerializer.Serialize(new Dictionary<string, object> {
                { "code", 0 },
                { "toplist", Rows(ranked, 0, poster) },
                { "rangelist", Rows(ranked, from, poster) } });
        }
    }

    static List<Dictionary<string, object>> Rows(List<Player> ranked, int from, Player poster)
    {
        return ranked.Skip(from).Take(5).Select((p, i) => new Dictionary<string, object> {
            { "me", p == poster ? 1 : 0 }, { "rank", from + i + 1 }, { "name", p.Name }, { "score", p.Score } }).ToList();
    }

    // The posted form (application/x-www-form-urlencoded, as WWWForm sends it).
    static Dictionary<string, string> Form(HttpListenerRequest request)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (string pair in new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd().Split('&'))
        {
            string[] kv = pair.Split('=', 2);
            if (kv.Length == 2)
                form[WebUtility.UrlDecode(kv[0])] = WebUtility.UrlDecode(kv[1]);
        }
        return form;
    }
}
