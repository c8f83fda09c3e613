using System;
using UnityEngine;

/// <summary>
/// Resolution override for a tk2dCamera
/// </summary>
[System.Serializable]
public class tk2dCameraResolutionOverride
{
	public int width;
	public int height;
	public float scale;

	/// <summary>
	/// True only for an exact pixel-size match, with no tolerance.
	/// </summary>
	public bool Match(int pixelWidth, int pixelHeight)
	{
		return (pixelWidth == width && pixelHeight == height);
	}
}
