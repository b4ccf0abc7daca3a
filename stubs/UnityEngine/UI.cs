// Stand-in for Unity's UI widgets (UnityEngine.UI, UnityEngine.EventSystems): plain data; a click
// is the host calling the public handler that the button is bound to.
using System;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class RawImage : Graphic
	{
		public Texture2D texture;
	}

	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		float slider_value;
		public float value { get { return slider_value; } set { slider_value = Mathf.Clamp01 (value); } }
	}

	public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.Events
{
	/// <summary>Named by a using directive in src/; nothing calls into it.</summary>
	public class UnityEvent { }
}
