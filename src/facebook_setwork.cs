/*
 * Connects a generic social-network interface to Facebook on Android, turning Facebook's
 * event-driven login, reauthorization and posting into one result callback per request. init must
 * run first, because it hooks the FacebookManager events that every other path depends on. A post
 * stores its arguments in fields. If there is no session, it logs in. If publish permission is
 * missing, it asks for reauthorization. When either of those completes, the
 * reauthorization-success handler replays the post from the stored fields. The caller's callback
 * fires once and is then cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class facebook_setwork : i_social_network 
{
	/// <summary>
	/// Set by login and cleared after the login-failed or reauthorization handlers report a result.
	/// </summary>
	protected Action<social_networks_manager.acitivity_result> _login_callback;
	protected Action<social_networks_manager.acitivity_result> _post_callback;

	/// <summary>
	/// These post arguments are kept so the post can be replayed after a login or reauthorization
	/// completes.
	/// </summary>
	protected string _message;
	protected string _link;
	protected string _link_name;
	protected string _image_link;

	/// <summary>
	/// Stops the login-success handler from entering the replay path again while a call is already
	/// running; both reauthorization handlers clear it.
	/// </summary>
	protected bool _is_reauth_in_process;

	void i_social_network.init()
	{
		FacebookManager.loginFailedEvent += _on_facebook_login_failed;
		FacebookManager.sessionOpenedEvent += _on_facebook_login_success;

		FacebookManager.reauthorizationFailedEvent += _on_facebook_reauth_failed;
		FacebookManager.reauthorizationSucceededEvent += _on_facebook_reauth_succes;

		FacebookAndroid.init(false);
	}

	void i_social_network.login(Action<social_networks_manager.acitivity_result> callback)
	{
		this._login_callback = callback;
		FacebookAndroid.loginWithPublishPermissions(new string[]{"publish_stream"});
	}

	void i_social_network.post(Action<social_networks_manager.acitivity_result> callback, string message, string link, string link_name, 
	                           string link_to_image)
	{
		this._post_callback = callback;
		this._message = message;
		this._link = link;
		this._image_link = link_to_image;
		_link_name = link_name;

		Debug.Log("is session valid fb: " + ((i_social_network)this).isSessionValid());

		List<object> permissions = FacebookAndroid.getSessionPermissions();

		foreach(object o in permissions)
		{
			Debug.Log("permissions: " + o);
		}

		// A valid session with publish permission posts directly. A valid session without it asks
		// for reauthorization. No session means logging in first.
		if (((i_social_network)this).isSessionValid())
		{
			if (FacebookAndroid.getSessionPermissions().Contains("publish_stream"))
			{
				Facebook.instance.postMessageWithLinkAndLinkToImage(message,link,link_name,link_to_image,string.Empty,_on_facebook_post_done);
			}
			else
			{
				// There is no direct post here; a successful reauthorization event replays the
				// post from the stored fields.
				FacebookAndroid.reauthorizeWithPublishPermissions(new string[] {"publish_stream"}, FacebookSessionDefaultAudience.Friends);
			}
		}
		else
		{
			((i_social_network)this).login(_on_facebook_login_hook);
		}
	}

	bool i_social_network.isSessionValid()
	{
		return FacebookAndroid.isSessionValid();
	}

	social_networks_manager.social_networks i_social_network.name
	{
		get{return social_networks_manager.social_networks.facebook;}
	}

	/// <summary>
	/// Only failure is handled here, because after a successful login the stored post is replayed
	/// by _on_facebook_reauth_succes.
	/// </summary>
	protected void _on_facebook_login_hook(social_networks_manager.acitivity_result result)
	{
		Debug.Log("empty hook called fb");
		if (result == social_networks_manager.acitivity_result.fail)
		{
			if (_post_callback != null) {_post_callback(result);}
			this._post_callback = null;
		}
	}

	protected void _on_facebook_login_success()
	{
		Debug.Log("starting reauth fb");

		if (!_is_reauth_in_process)
		{
			_is_reauth_in_process = true;
			// A new session is treated like a successful reauthorization: login success is
			// reported and any pending post is replayed.
			_on_facebook_reauth_succes();
		}
	}

	protected void _on_facebook_login_failed(Prime31.P31Error message)
	{
		if (_login_callback != null) {_login_callback(social_networks_manager.acitivity_result.fail);}
		this._login_callback = null;
	}

	protected void _on_facebook_post_done(string message, object arg)
	{
		Debug.Log("facebook post done. message: " + message);
		// A null or empty message means success, so "" gives success and any error text gives
		// fail.
		social_networks_manager.acitivity_result result = message == null || message == string.Empty ? 
			social_networks_manager.acitivity_result.success : social_networks_manager.acitivity_result.fail;
		if (_post_callback != null) {_post_callback(result);}
		this._post_callback = null;
		// On failure a fresh login is started, so the next post goes out on a new session.
		if(result == social_networks_manager.acitivity_result.fail)
		{
			// The session is reset only after the caller has already been told about the failure.
			FacebookAndroid.logout();
			FacebookAndroid.loginWithPublishPermissions(new string[]{"publish_stream"});
		}

	}

	protected void _on_facebook_reauth_failed(Prime31.P31Error message)
	{
		_is_reauth_in_process = false;

		Debug.Log("facebook reauth failed with message: " + _message);

		if (_login_callback != null) {_login_callback(social_networks_manager.acitivity_result.fail);}
		this._login_callback = null;
		if (_post_callback != null) {_post_callback(social_networks_manager.acitivity_result.fail);}
		this._post_callback = null;
	}

	protected void _on_facebook_reauth_succes()
	{
		_is_reauth_in_process = false;
		Debug.Log("facebook reauth success");
		
		if (_login_callback != null) {_login_callback(social_networks_manager.acitivity_result.success);}
		this._login_callback = null;
		// The post callback is not cleared here, because post stores it again and either publishes
		// or starts another permission request.
		if (_post_callback != null) {((i_social_network)this).post(_post_callback,_message,_link,_link_name,_image_link);}
	}
}
