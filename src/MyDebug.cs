/*
 * Wraps Debug.Log so messages are written only while the static output flag is true; it starts
 * false, which silences every call.
 */
using System;
using UnityEngine;

public static class MyDebug
{
	public static bool output = false;

	public static void Log(object message)
	{
		if (IsEnable()) {
			Debug.Log(message);
		}
	}
	
	public static void Log(object message, UnityEngine.Object context)
	{
		if (IsEnable()) {
			Debug.Log(message, context);
		}
	}

	private static bool IsEnable()
	{
		return output;
	}

}
