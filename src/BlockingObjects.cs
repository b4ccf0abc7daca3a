/*
 * Makes an object see-through while its MyID is listed in BlockingProperties.BlockingIDs, swapping
 * its material to the shared transparent shader and color. UnderAttention enables it. Once the ID
 * is missing from the list, the saved default shader and color come back and the component
 * disables itself until it is called again.
 */
using UnityEngine;

public class BlockingObjects : MonoBehaviour {

	public Material M;
	public Color CDefault;
	public Color CTrans;
	public Shader SDefault;
	public Shader STrans;
	public int MyID;
	BlockingProperties BP;
	public bool isBlocking;

	void Start ()
	{
		BP = Camera.main.GetComponent <BlockingProperties> ();
		if (!GetComponent <AssociateObjects> ())
		{
			M = GetComponent <Renderer> ().material;
		}
		else
		{
			M = GetComponent <AssociateObjects> ().TargetRenderer.material;
		}
		CDefault = M.color;
		SDefault = M.shader;
		STrans = BP.STrans;
		CTrans = BP.CTrans;
	}

	public void UnderAttention ()
	{
		enabled = true;
	}
	
	void Update ()
	{
		isBlocking = false;

		foreach (int X in BP.BlockingIDs)
		{
			if (MyID == X)
			{
				isBlocking = true;
			}
		}


		if (isBlocking)
		{
			 M.shader = STrans;
	         M.color = CTrans;
		}
		else
		{
			M.shader = SDefault;
	        M.color = CDefault;
	        enabled = false;
		}
	}
}
