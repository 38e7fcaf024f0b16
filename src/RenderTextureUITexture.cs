/*
 * When on is true, creates the texture through the base Awake and uses it as both the camera's
 * target and the UI texture's image, so the camera's output appears in the UI.
 */
using UnityEngine;

public class RenderTextureUITexture : RenderTextureRef
{
	public Camera renderCamera;
	public UITexture uiTexture;

	public override void Awake()
	{
		if (this.on)
		{
			base.Awake();
			this.renderCamera.targetTexture = this.renderTexture;
			this.uiTexture.mainTexture = this.renderTexture;
		}
	}
}
