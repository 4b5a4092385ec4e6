/*
 * Each test writes a script of commands and dialog answers, runs example.dll in a child process
 * and asserts on its standard output. _run feeds the whole script to standard input at once and
 * returns everything printed, so a test sees command results mixed in with the stubs' prompts and
 * posts. _count tallies literal occurrences, so tests can check how many times a dialog or result
 * appeared.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Runs the example program as a process with typed input; the plugins' state is static, so each run gets
/// its own process.
/// </summary>
public class example_tests
{
	const string post_lines = "Hi\nhttp://x.io\nX io\nhttp://x.io/a.png\n";

	/// <summary>
	/// The default "k s" becomes the Twitter consumer key and secret through Main's first two
	/// arguments.
	/// </summary>
	static string _run(string input, string args = "k s")
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll") + " " + args);
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		using (Process process = Process.Start(info))
		{
			process.StandardInput.Write(input);
			// Closing input makes Console.ReadLine return null in the child, which ends its
			// command loop so the process exits.
			process.StandardInput.Close();
			// Output is read to the end before WaitForExit so the child never blocks on a full
			// output pipe.
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}

	static int _count(string output, string text)
	{
		// Escaping makes characters such as dots and pipes match literally.
		return Regex.Matches(output, Regex.Escape(text)).Count;
	}

	[Fact]
	public void start_hands_the_consumer_key_and_secret_to_twitter()
	{
		Assert.Contains("login twitter: success", _run("login twitter\nalice\n"));
		// With no arguments the key and secret are empty, so the login stub fails before it asks
		// for an account.
		Assert.Contains("login twitter: fail", _run("login twitter\nalice\n", ""));
	}

	[Theory]
	[InlineData("facebook", "alice\ny\n")]
	[InlineData("twitter", "alice\n")]
	public void session_is_open_after_login(string network, string dialog)
	{
		string output = _run("session " + network + "\nlogin " + network + "\n" + dialog + "session " + network + "\n");
		Assert.Contains("session " + network + ": False", output);
		Assert.Contains("session " + network + ": True", output);
	}

	[Fact]
	public void facebook_login_succeeds_or_is_cancelled()
	{
		Assert.Contains("login facebook: success", _run("login facebook\nalice\ny\n"));
		Assert.Contains("login facebook: fail", _run("login facebook\n\n"));
	}

	[Fact]
	public void facebook_post_logs_in_first_then_goes_straight_through()
	{
		string output = _run("post facebook\n" + post_lines + "alice\ny\npost facebook\n" + post_lines);
		Assert.Contains("facebook wall of alice: Hi | http://x.io | X io | http://x.io/a.png", output);
		Assert.Equal(2, _count(output, "post facebook: success"));
		// A single account prompt shows that the second post reused the open session.
		Assert.Equal(1, _count(output, "account:"));
		Assert.Contains("post facebook: fail", _run("post facebook\n" + post_lines + "\n"));
	}

	[Fact]
	public void facebook_post_asks_again_for_a_missing_publish_permission()
	{
		string login = "login facebook\nalice\nn\npost facebook\n" + post_lines;
		Assert.Contains("post facebook: success", _run(login + "y\n"));
		Assert.Contains("post facebook: fail", _run(login + "n\n"));
	}

	[Fact]
	public void facebook_post_refused_by_the_service_fails_then_logs_in_again()
	{
		// Blank message and link lines make the service refuse the post, and "bob" and "y" answer
		// the second login dialog.
		string output = _run("login facebook\nalice\ny\npost facebook\n\n\n\n\nbob\ny\nsession facebook\n");
		Assert.Equal(2, _count(output, "account:"));
		Assert.Equal(1, _count(output, "post facebook: fail"));
		Assert.Contains("session facebook: True", output);
	}

	[Fact]
	public void twitter_login_succeeds_fails_or_throws_once_logged_in()
	{
		Assert.Contains("login twitter: fail", _run("login twitter\n\n"));
		string output = _run("login twitter\nalice\nlogin twitter\nsession twitter\n");
		Assert.Contains("login twitter: success", output);
		Assert.Contains("login twitter: User already logged in!", output);
		Assert.Contains("session twitter: True", output);
	}

	[Fact]
	public void twitter_post_joins_message_and_link()
	{
		string output = _run("login twitter\nalice\npost twitter\n" + post_lines);
		Assert.Contains("twitter timeline of alice: Hi http://x.io\n", output);
		Assert.Contains("post twitter: success", output);
	}

	[Fact]
	public void twitter_post_logs_in_first_when_logged_out()
	{
		string output = _run("post twitter\n" + post_lines + "alice\n");
		Assert.Contains("twitter timeline of alice: Hi http://x.io", output);
		Assert.Contains("post twitter: success", output);
		Assert.Contains("post twitter: fail", _run("post twitter\n" + post_lines + "\n"));
	}

	[Fact]
	public void twitter_post_over_140_characters_fails()
	{
		// Joined with a space to the link "x", the status is 142 characters, which is over the
		// stub's limit of 140.
		string output = _run("login twitter\nalice\npost twitter\n" + new string('a', 140) + "\nx\n\n\n");
		Assert.Contains("post twitter: fail", output);
		Assert.DoesNotContain("timeline", output);
	}
}
