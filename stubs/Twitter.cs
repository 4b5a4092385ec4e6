// Stand-in for the Twitter plugin for Android, the phone's login dialog and the Twitter service behind them,
// with only the members that twitter_snetwork uses. The dialog asks on standard output and reads the answer
// from standard input; events are raised at once, inside the call.
using System;
using System.Collections.Generic;

/// <summary>
/// The plugin's events, raised by TwitterAndroid.
/// </summary>
public static class TwitterManager
{
	public static Action<string> loginFailedEvent;
	public static Action<string> loginSucceededEvent;
	public static Action<string> requestDidFailEvent;
	public static Action<object> requestDidFinishEvent;
}

public static class TwitterAndroid
{
	static string _consumer_key;
	static string _consumer_secret;

	/// <summary>
	/// The logged in account, null while logged out.
	/// </summary>
	static string _account;

	public static void init(string consumer_key, string consumer_secret)
	{
		_consumer_key = consumer_key;
		_consumer_secret = consumer_secret;
	}

	public static void showLoginDialog()
	{
		if (string.IsNullOrEmpty(_consumer_key) || string.IsNullOrEmpty(_consumer_secret))
		{
			if (TwitterManager.loginFailedEvent != null) {TwitterManager.loginFailedEvent("No consumer key and secret");}
			return;
		}
		Console.WriteLine("twitter login, account:");
		string account = Console.ReadLine();
		if (string.IsNullOrEmpty(account))
		{
			if (TwitterManager.loginFailedEvent != null) {TwitterManager.loginFailedEvent("Login cancelled");}
			return;
		}
		_account = account;
		if (TwitterManager.loginSucceededEvent != null) {TwitterManager.loginSucceededEvent(account);}
	}

	public static bool isLoggedIn()
	{
		return _account != null;
	}

	/// <summary>
	/// The Twitter service, for the status update that twitter_snetwork sends.
	/// </summary>
	public static void performRequest(string method, string path, Dictionary<string,string> parameters)
	{
		string status = parameters["status"];
		if (status.Length > 140)
		{
			if (TwitterManager.requestDidFailEvent != null) {TwitterManager.requestDidFailEvent("Status is over 140 characters");}
			return;
		}
		Console.WriteLine("twitter timeline of " + _account + ": " + status);
		Dictionary<string,object> result = new Dictionary<string,object>();
		result.Add("user", _account);
		result.Add("text", status);
		if (TwitterManager.requestDidFinishEvent != null) {TwitterManager.requestDidFinishEvent(result);}
	}
}
