using UnityEngine;

/// <summary>
/// The scene's main object: starts the social networks.
/// </summary>
public class main : MonoBehaviour
{
	public static main instance;

	public string twitter_consumer_key;
	public string twitter_consumer_secret;

	public social_networks_manager networks_manager;

	void Awake()
	{
		// twitter_snetwork.init reads instance, so it is set first.
		instance = this;
		networks_manager = new social_networks_manager();
		networks_manager.init();
	}
}
