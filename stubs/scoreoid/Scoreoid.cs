// Stand-in for Scoreoid, the leaderboard server that GameGUI talks to (the service is gone): a small HTTP
// server on 127.0.0.1 that keeps players and scores while it runs and answers the form posts in XML.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Threading;
using System.Web;

public class Scoreoid
{
	List<string> players = new List<string>();
	List<KeyValuePair<string, int>> scores = new List<KeyValuePair<string, int>>();

	public static void Start(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Scoreoid server = new Scoreoid();
		new Thread(() => { while (true) server.Serve(listener.GetContext()); }) { IsBackground = true }.Start();
	}

	public virtual void Serve(HttpListenerContext context)
	{
		NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
		string answer = Answer(context.Request.Url.AbsolutePath, form);
		Console.WriteLine("scoreoid: " + context.Request.Url.AbsolutePath + " " + form["username"] + " -> " + answer);
		using (StreamWriter writer = new StreamWriter(context.Response.OutputStream))
		{
			if (answer == null) context.Response.StatusCode = 404;
			else writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + answer);
		}
	}

	public virtual string Answer(string path, NameValueCollection form)
	{
		string username = form["username"];
		switch (path)
		{
			case "/v1/createPlayer":
				if (players.Contains(username)) return "<error>A player with that username already exists</error>";
				players.Add(username);
				return "<success>The player has been created</success>";
			case "/v1/createScore":
				scores.Add(new KeyValuePair<string, int>(username, int.Parse(form["score"])));
				return "<success>The score has been saved</success>";
			case "/v1/getPlayer":
				if (!players.Contains(username)) return "<error>Player not found</error>";
				return "<players>" + Player(username, "") + "</players>";
			case "/v1/getTopScores":
				IEnumerable<KeyValuePair<string, int>> top = scores;
				if (form["order_by"] == "score") top = form["order_type"] == "asc" ? top.OrderBy(s => s.Value) : top.OrderByDescending(s => s.Value);
				if (form["limit"] != null) top = top.Take(int.Parse(form["limit"]));
				return "<scores>" + string.Concat(top.Select(s => Player(s.Key, "<score score=\"" + s.Value + "\"/>"))) + "</scores>";
		}
		return null;
	}

	static string Player(string username, string inner)
	{
		return "<player username=\"" + SecurityElement.Escape(username) + "\">" + inner + "</player>";
	}

	static void Main(string[] args)
	{
		Start(int.Parse(args[0]));
		Console.WriteLine("Scoreoid stand-in on http://127.0.0.1:" + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}
}
