using UnityEngine;

/// <summary>
/// Holds the tint of the visibility stencil and hands it to the shaders that draw it each frame.
/// </summary>
public class VisibilityCulling : MonoBehaviour {
	
	public static VisibilityCulling activeVisibilityCulling;
	
	public Color stencilTint = Color.white;
	
	void Awake () {
		activeVisibilityCulling = this;
	}
	
	void LateUpdate () {
		Shader.SetGlobalColor("_StencilTint", stencilTint);
	}
}
