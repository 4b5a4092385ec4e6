using System;

/// <summary>
/// One social network behind the game: log in, post a message with a link, and tell whether a session is open.
/// </summary>
public interface i_social_network
{
	void init();

	void login(Action<social_networks_manager.acitivity_result> callback);

	void post(Action<social_networks_manager.acitivity_result> callback, string message, string link, string link_name, 
	          string link_to_image);

	bool isSessionValid();

	social_networks_manager.social_networks name {get;}
}
