using System;
using UnityEngine;

/// <summary>The Resources: Track_1…Track_150, BestRecord and the blank prefabs.</summary>
public static class Tracks
{
	public static void Register ()
	{
	}
}
