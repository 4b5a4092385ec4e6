// The example program: does the engine's part (creates the scene's main object and calls Awake, as Unity
// does) and a player's (reads commands from standard input, one a line: login, session or post, then a
// network's name; post reads the message, link, link name and link to image from the next four lines).
using System;
using System.Reflection;

public static class example
{
	public static void Main(string[] args)
	{
		main game = new main();
		game.twitter_consumer_key = args.Length > 0 ? args[0] : string.Empty;
		game.twitter_consumer_secret = args.Length > 1 ? args[1] : string.Empty;
		typeof(main).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, null);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			_run(game.networks_manager, line);
		}
	}

	/// <summary>
	/// Runs one command and prints its result after the command's line; an exception is printed the same way,
	/// as Unity logs it and goes on.
	/// </summary>
	static void _run(social_networks_manager manager, string command)
	{
		Action<social_networks_manager.acitivity_result> print = result => Console.WriteLine(command + ": " + result);
		try
		{
			string[] words = command.Split(' ');
			i_social_network network = manager.get_network(Enum.Parse<social_networks_manager.social_networks>(words[1]));
			switch (words[0])
			{
				case "login": network.login(print); break;
				case "session": Console.WriteLine(command + ": " + network.isSessionValid()); break;
				case "post": network.post(print, Console.ReadLine(), Console.ReadLine(), Console.ReadLine(), Console.ReadLine()); break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine(command + ": " + e.Message);
		}
	}
}
