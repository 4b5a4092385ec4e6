/*
 * Connects the generic social-network interface to Twitter on Android. Login goes through a
 * dialog, and posts are status updates made with a raw API request. Results come back through
 * TwitterManager events that init hooks up, so init must run before anything else. If there is no
 * login, post keeps the text, logs in through a hook, and then posts again. Each stored callback
 * is invoked once and then cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class twitter_snetwork :  i_social_network
{
	protected Action<social_networks_manager.acitivity_result> _login_callback;
	protected Action<social_networks_manager.acitivity_result> _post_callback;

	/// <summary>
	/// Holds the message already joined with its link, so that a replayed post can send it
	/// unchanged.
	/// </summary>
	protected string _post_message;

	void i_social_network.init()
	{
		TwitterAndroid.init(main.instance.twitter_consumer_key,main.instance.twitter_consumer_secret);
		
		TwitterManager.loginFailedEvent += _on_twitter_login_failed;
		TwitterManager.loginSucceededEvent += _on_twitter_login_success;
		TwitterManager.requestDidFailEvent += _on_post_request_failed;
		TwitterManager.requestDidFinishEvent += _on_post_request_success;
	}

	void i_social_network.login (Action<social_networks_manager.acitivity_result> callback)
	{
		// Throws when a user is already logged in. post calls login only when the session is
		// invalid.
		if (((i_social_network)this).isSessionValid())
		{
			throw new InvalidOperationException("User already logged in!");
		}

		this._login_callback = callback;
		TwitterAndroid.showLoginDialog();
	}

	void i_social_network.post (Action<social_networks_manager.acitivity_result> callback, string message, string link, string link_name, string link_to_image)
	{
		Debug.Log("posting");
		this._post_callback = callback;
		// For example, message "hi" and link "x" give the status "hi x".
		_post_message = message + " " + link;
		Debug.Log("post message: " + _post_message + " symbs count: " + _post_message.Length);
		Debug.Log("is logged in twitter: " + ((i_social_network)this).isSessionValid());

		if (((i_social_network)this).isSessionValid())
		{
			Dictionary<string,string> dict = new Dictionary<string,string>();
			dict.Add("status",_post_message);
			// The outcome is reported later through the request events: requestDidFinishEvent
			// counts as success whatever the response holds.
			TwitterAndroid.performRequest("POST","1.1/statuses/update.json",dict);
		}
		else
		{
			((i_social_network)this).login(_on_login_hook);
		}
	}

	bool i_social_network.isSessionValid()
	{
		return TwitterAndroid.isLoggedIn();
	}

	social_networks_manager.social_networks i_social_network.name
	{
		get{return social_networks_manager.social_networks.twitter;}
	}

	protected void _on_post_request_failed(string message)
	{
		Debug.Log("post failed with message: " + message);
		if (_post_callback != null) {_post_callback(social_networks_manager.acitivity_result.fail);}
		this._post_callback = null;
	}

	protected void _on_post_request_success(object param)
	{
		Debug.Log("post result: " + param + " as string : " + param);

		foreach(KeyValuePair<string,object> pair in (param as Dictionary<string,object>))
		{
			Debug.Log("KEY:" + pair.Key + " VALUE: " + pair.Value);
		}

		if (_post_callback != null) {_post_callback(social_networks_manager.acitivity_result.success);}
		this._post_callback = null;

	}

	protected void _on_twitter_login_failed(string message)
	{
		Debug.Log("login failed with message: " + message);
		if (_login_callback != null) {_login_callback(social_networks_manager.acitivity_result.fail);}
		this._login_callback = null;
	}

	protected void _on_twitter_login_success(string message)
	{
		Debug.Log("twitter login success");
		if (_login_callback != null) {_login_callback(social_networks_manager.acitivity_result.success);}
		this._login_callback = null;
	}

	/// <summary>
	/// On success this replays the post with the stored text as the message and an empty link.
	/// Because the link was already appended, "hi x" becomes "hi x " with a trailing space.
	/// </summary>
	protected void _on_login_hook(social_networks_manager.acitivity_result result)
	{
		if (result == social_networks_manager.acitivity_result.fail)
		{
			_post_callback(result);
		}
		else
		{
			((i_social_network)this).post(_post_callback,_post_message,string.Empty,string.Empty,string.Empty);
		}
	}
}
