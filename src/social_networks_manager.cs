using System.Collections.Generic;

/// <summary>
/// Creates and starts the social network adapters, and hands each on by its name.
/// </summary>
public class social_networks_manager
{
	public enum acitivity_result
	{
		success,
		fail
	}

	public enum social_networks
	{
		facebook,
		twitter
	}

	protected Dictionary<social_networks, i_social_network> _networks = new Dictionary<social_networks, i_social_network>();

	/// <summary>
	/// Creates one adapter for each network and calls its init.
	/// </summary>
	public void init()
	{
		foreach(i_social_network network in new i_social_network[]{new facebook_setwork(), new twitter_snetwork()})
		{
			network.init();
			_networks[network.name] = network;
		}
	}

	public i_social_network get_network(social_networks name)
	{
		return _networks[name];
	}
}
