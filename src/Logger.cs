/*
 * Static wrappers around UnityEngine.Debug. Every call except LogAlways does nothing unless the
 * shared isLogging flag is true, and that flag starts false.
 */
using System;
using UnityEngine;

public class Logger
{
	public static bool isLogging = false;
	
	public static void LogAlways(System.Object msg)
	{
		Debug.Log(msg);
	}
	
	public static void Log(System.Object msg)
	{
		if (isLogging)
		{
			Debug.Log(msg);
		}
	}
	
	public static void LogError(System.Object msg)
	{
		if (isLogging)
		{
			Debug.LogError(msg);
		}
	}
	
	public static void LogWarning(System.Object msg)
	{
		if (isLogging)
		{
			Debug.LogWarning(msg);
		}
	}
	
	public static void Break()
	{
		if (isLogging)
		{
			Debug.Break();
		}
	}
	
	public static void DebugBreak()
	{
		if (isLogging)
		{
			Debug.DebugBreak();
		}	
	}
	
	public static void DrawLine(Vector3 start, Vector3 end)
	{
		if (isLogging)
		{
			Debug.DrawLine(start, end);
		}
	}
	
	/// <summary>
	/// Takes a start point and a direction, not an end point, and draws a ray.
	/// </summary>
	public static void Draw(Vector3 start, Vector3 dir)
	{
		if (isLogging)
		{
			Debug.DrawRay(start, dir);
		}	
	}
}
