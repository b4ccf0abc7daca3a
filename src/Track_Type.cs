using UnityEngine;



/// <summary>
/// Holds no behaviour; it has empty Start and Update methods.
/// </summary>
public class Track_Type : MonoBehaviour

{

	void Start ()

	{

			

	}



	

	// Update is called once per frame

	void Update ()

	{

		

	}

}
