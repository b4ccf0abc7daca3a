/*
 * When ShouldWrite is set, loads each Track_ prefab from 1 to MaximumLevelManager.MaxTotalLevels.
 * It writes one "Level n = Max_Hits" line per level to NewFile.txt under Assets/Resources. The
 * lines are added after whatever T already holds.
 */
using UnityEngine;

using System.IO;

public class WriteTextFile : MonoBehaviour

{

	public string T;

	public bool ShouldWrite;

	public GameObject G;



	void Start ()

	{

		if (ShouldWrite)
		{

			for (int i = 1; i <= MaximumLevelManager.MaxTotalLevels; i++)
			{
				G = Resources.Load ("Track_" + i) as GameObject;
				T += "Level " + i + " = " + G.GetComponent<Track_Data> ().LD.Max_Hits;
				T += "\n";
			}
			File.WriteAllText ("Assets/Resources/" + "NewFile.txt", T); 
		}

	}

}
