// Stand-in for Unity's engine, which can't run here: a real player hands the script to the
// hosting page; this one writes it to standard output.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static void ExternalEval(string script)
		{
			Console.WriteLine(script);
		}
	}
}
