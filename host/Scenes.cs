using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The build list: 0 splash, 1 main menu, 2 store, 3 gameplay.</summary>
public static class Scenes
{
	public static void Register ()
	{
		Engine.Register_Scene ("Splash", Splash);
		Engine.Register_Scene ("MainMenu", Main_Menu_Scene);
		Engine.Register_Scene ("Store", Store);
		Engine.Register_Scene ("Gameplay", Gameplay.Build);
	}

	static void Splash ()
	{
	}

	static void Main_Menu_Scene ()
	{
	}

	static void Store ()
	{
	}
}
