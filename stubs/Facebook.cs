// Stand-in for the Facebook plugin for Android, the phone's dialogs and the Facebook service behind them,
// with only the members that facebook_setwork uses. The dialogs ask on standard output and read the answer
// from standard input; events are raised at once, inside the call.
using System;
using System.Collections.Generic;

namespace Prime31
{
	/// <summary>
	/// An error from the plugin, carrying its text.
	/// </summary>
	public class P31Error
	{
		public string message;

		public P31Error(string message)
		{
			this.message = message;
		}
	}
}

public enum FacebookSessionDefaultAudience
{
	Friends
}

/// <summary>
/// The plugin's events, raised by FacebookAndroid.
/// </summary>
public static class FacebookManager
{
	public static Action<Prime31.P31Error> loginFailedEvent;
	public static Action sessionOpenedEvent;
	public static Action<Prime31.P31Error> reauthorizationFailedEvent;
	public static Action reauthorizationSucceededEvent;
}

public static class FacebookAndroid
{
	/// <summary>
	/// The account of the open session, null while none is open.
	/// </summary>
	internal static string account;

	static List<object> _permissions = new List<object>();

	public static void init(bool print_debug)
	{
	}

	public static void loginWithPublishPermissions(string[] permissions)
	{
		Console.WriteLine("facebook login, account:");
		account = Console.ReadLine();
		_permissions.Clear();
		if (string.IsNullOrEmpty(account))
		{
			account = null;
			if (FacebookManager.loginFailedEvent != null) {FacebookManager.loginFailedEvent(new Prime31.P31Error("Login cancelled"));}
			return;
		}
		foreach(string permission in permissions)
		{
			if (_allows(permission)) {_permissions.Add(permission);}
		}
		if (FacebookManager.sessionOpenedEvent != null) {FacebookManager.sessionOpenedEvent();}
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
	{
		if (!Array.TrueForAll(permissions, _allows))
		{
			if (FacebookManager.reauthorizationFailedEvent != null) {FacebookManager.reauthorizationFailedEvent(new Prime31.P31Error("Permission denied"));}
			return;
		}
		_permissions.AddRange(permissions);
		if (FacebookManager.reauthorizationSucceededEvent != null) {FacebookManager.reauthorizationSucceededEvent();}
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>(_permissions);
	}

	public static bool isSessionValid()
	{
		return account != null;
	}

	public static void logout()
	{
		account = null;
		_permissions.Clear();
	}

	static bool _allows(string permission)
	{
		Console.WriteLine("allow " + permission + "? (y/n)");
		return Console.ReadLine() == "y";
	}
}

/// <summary>
/// The Facebook service: posts to the wall of the session's account.
/// </summary>
public class Facebook
{
	public static Facebook instance = new Facebook();

	public void postMessageWithLinkAndLinkToImage(string message, string link, string link_name, string link_to_image, string caption, 
	                                              Action<string, object> completion)
	{
		if (!FacebookAndroid.isSessionValid() || !FacebookAndroid.getSessionPermissions().Contains("publish_stream"))
		{
			completion("No session with publish_stream", null);
		}
		else if (string.IsNullOrEmpty(message) && string.IsNullOrEmpty(link))
		{
			completion("Nothing to post", null);
		}
		else
		{
			Console.WriteLine("facebook wall of " + FacebookAndroid.account + ": " + message + " | " + link + " | " + link_name + " | " + link_to_image);
			completion(null, null);
		}
	}
}
