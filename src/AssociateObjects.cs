using UnityEngine;

/// <summary>
/// Put on a collider that has no renderer of its own: TargetRenderer is the one it stands for when
/// it blocks the view of the ball.
/// </summary>
public class AssociateObjects : MonoBehaviour {

	public Renderer TargetRenderer;

}
