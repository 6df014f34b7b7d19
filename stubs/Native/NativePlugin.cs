// Stand-in for the phone's native ad and store side, which the engine can't hold: it opens nothing and
// prints what it would open.
using System;

public static class NativePlugin
{
	public static void Open(string what)
	{
		Console.WriteLine("[native] open " + what);
	}
}
