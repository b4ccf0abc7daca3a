/*
 * Shared transparent shader and color, plus the IDs of objects now blocking the view.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockingProperties : MonoBehaviour {

	public Shader STrans;
	public Color CTrans;
	public List<int> BlockingIDs = new List<int> ();
}
