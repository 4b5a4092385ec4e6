// Stand-in for the Unity engine: a plain MonoBehaviour, and Debug.Log writing to standard output.
using System;

namespace UnityEngine
{
	public class MonoBehaviour
	{
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
