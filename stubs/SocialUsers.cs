// Stand-in for the users of the social networks (VK, OK, Facebook): a small set of users and their
// friends, the sign-ins that give out access tokens, and what the game sent through the networks
// (app requests, wall posts, visits). The VK API of StandInServer, the Android plugin stand-ins and
// the Facebook SDK stand-in all answer from here.
using System;
using System.Collections.Generic;
using System.Linq;

public static class SocialUsers
{
	public class User
	{
		public string Network, Id, FirstName, LastName;
		public bool HasApp, Online, OnlineMobile;
		public readonly List<string> Friends = new List<string>();

		/// <summary>The picture at the given size, served by the stand-in server.</summary>
		public string Photo(int size)
		{
			return PhotoBaseUrl + "photo/" + Network + "/" + Id + "_" + size + ".png";
		}
	}

	public class Session
	{
		public string Network, UserId, Token;
		public bool Expired;
	}

	public static readonly object Lock = new object();
	/// <summary>Where the pictures are served: the stand-in server sets it when it starts.</summary>
	public static string PhotoBaseUrl = "http://127.0.0.1/";
	/// <summary>Who the device signs in as on each network (the login dialog's answer).</summary>
	public static readonly Dictionary<string, string> DeviceUser = new Dictionary<string, string>();
	/// <summary>When set, the login dialog of that network is cancelled by the user.</summary>
	public static readonly HashSet<string> RefuseLogin = new HashSet<string>();
	public static readonly List<User> Users = new List<User>();
	public static readonly List<Session> Sessions = new List<Session>();
	/// <summary>What the game sent through a network: "network method key=value...", in order.</summary>
	public static readonly List<string> Sent = new List<string>();
	private static int _tokens;

	static SocialUsers()
	{
		Reset();
	}

	/// <summary>Back to the first set of users, with nobody signed in and nothing sent.</summary>
	public static void Reset()
	{
		lock (Lock)
		{
			Users.Clear();
			Sessions.Clear();
			Sent.Clear();
			RefuseLogin.Clear();
			Add("vk", "2", "Boris", "Orlov", true, true, false);
			Add("vk", "3", "Vera", "Sokolova", true, true, true);
			Add("vk", "4", "Gleb", "Lebedev", false, false, false);
			Add("vk", "5", "Dina", "Kozlova", false, true, true);
			Add("vk", "1", "Anna", "Petrova", true, true, false, "2", "3", "4", "5");
			Add("ok", "100000000002", "Polina", "Egorova", true, false, false);
			Add("ok", "100000000003", "Roman", "Titov", true, false, false);
			Add("ok", "100000000004", "Sofia", "Frolova", false, false, false);
			Add("ok", "100000000001", "Oleg", "Ivanov", true, true, false, "100000000002", "100000000003", "100000000004");
			Add("fb", "10002", "Nina", "Brook", true, false, false);
			Add("fb", "10003", "Paul", "Reed", false, false, false);
			Add("fb", "10001", "Mark", "Stone", true, true, false, "10002", "10003");
			DeviceUser["vk"] = "1";
			DeviceUser["ok"] = "100000000001";
			DeviceUser["fb"] = "10001";
		}
	}

	private static void Add(string network, string id, string first, string last, bool hasApp, bool online, bool mobile, params string[] friends)
	{
		var user = new User { Network = network, Id = id, FirstName = first, LastName = last, HasApp = hasApp, Online = online, OnlineMobile = mobile };
		Users.Add(user);
		foreach (var friendId in friends)
		{
			user.Friends.Add(friendId);
			Get(network, friendId).Friends.Add(id);
		}
	}

	public static User Get(string network, string id)
	{
		lock (Lock)
			return Users.FirstOrDefault(u => u.Network == network && u.Id == id);
	}

	public static List<User> FriendsOf(string network, string id)
	{
		lock (Lock)
		{
			var user = Get(network, id);
			return user == null ? new List<User>() : user.Friends.Select(f => Get(network, f)).ToList();
		}
	}

	/// <summary>Signs the device's user in and gives out a new token.</summary>
	public static Session SignIn(string network)
	{
		lock (Lock)
		{
			var session = new Session { Network = network, UserId = DeviceUser[network], Token = network + "-token-" + (++_tokens) };
			Sessions.Add(session);
			return session;
		}
	}

	/// <summary>The live session holding the token, or null for an unknown or expired one.</summary>
	public static Session FindToken(string token)
	{
		lock (Lock)
			return Sessions.FirstOrDefault(s => s.Token == token && !s.Expired);
	}

	/// <summary>Expires every token of the network, as time or a password change does.</summary>
	public static void ExpireTokens(string network)
	{
		lock (Lock)
			foreach (var s in Sessions.Where(s => s.Network == network))
				s.Expired = true;
	}

	public static void Record(string network, string method, IEnumerable<KeyValuePair<string, string>> values)
	{
		lock (Lock)
			Sent.Add(network + " " + method + string.Concat(values.Select(v => " " + v.Key + "=" + v.Value)));
	}
}
