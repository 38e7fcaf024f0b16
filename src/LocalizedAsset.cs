/*
 * Replaces the texture on a GUITexture, Material or MeshRenderer with the asset that
 * Language.GetAsset returns for the current texture's name. It runs on Awake for the
 * inspector-assigned target, and can be run again on demand or statically for any object.
 */
using UnityEngine;

public class LocalizedAsset : MonoBehaviour {
	public Object localizeTarget;	
	// Use this for initialization
	public void Awake () {
		LocalizeAsset(localizeTarget);
	}
	public void LocalizeAsset() {
		LocalizeAsset(localizeTarget);
	}
	public static void LocalizeAsset(Object target) {
		if (target != null) {
			// The checks compare exact runtime types, so a subclass of these types matches no
			// branch and is left unchanged.
			if (target.GetType() == typeof(GUITexture)) {
				GUITexture TargetTexture = (GUITexture)target;
				if (TargetTexture.texture != null) {
					Texture tex = (Texture)Language.GetAsset(TargetTexture.texture.name);
					// A null lookup keeps the original texture.
					if (tex != null) {
						TargetTexture.texture = tex;
					}
				}
			}
			else if (target.GetType() == typeof(Material)) {
				Material material = (Material)target;
				if (material.mainTexture != null) {
					Texture tex = (Texture)Language.GetAsset(material.mainTexture.name);
					if (tex != null) {
						material.mainTexture = tex;
					}
				}
			}
			else if (target.GetType() == typeof(MeshRenderer)) {
				MeshRenderer meshRenderer = (MeshRenderer)target;
				// Reading material on a renderer gives that renderer its own material instance, so
				// only this renderer changes.
				if (meshRenderer.material.mainTexture != null) {
					Texture tex = (Texture)Language.GetAsset(meshRenderer.material.mainTexture.name);
					if (tex != null) {
						meshRenderer.material.mainTexture = tex;
					}
				}
			}
		}
	}
}
