using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 3: the level being played.</summary>
public static class Gameplay
{
	public static void Build ()
	{
	}
}
