/*
 * Owns a render texture, created on Awake at width × height with the set depth and format when on
 * is true, then released and destroyed on OnDestroy.
 */
using UnityEngine;

public class RenderTextureRef : MonoBehaviour
{
	public int depthLow;
	public RenderTextureFormat format;
	public RenderTexture renderTexture;
	public bool on = true;
	public int width = 512;
	public int height = 512;
	public int widthLow = 256;
	public int heightLow = 256;
	public int depth = 16;
	public RenderTextureFormat formatLow = RenderTextureFormat.RGB565;
	
	public virtual void Awake()
	{
		if (this.on)
		{
			this.renderTexture = new RenderTexture(this.width, this.height, this.depth, this.format);
		}
	}

	public virtual void OnDestroy()
	{
		// The null check also covers the case where on was false and no texture was created.
		if (this.renderTexture != null)
		{
			this.renderTexture.Release();
			Object.Destroy(this.renderTexture);
			// Clearing the field stops later code from using a destroyed texture.
			this.renderTexture = null;
		}
	}
}
