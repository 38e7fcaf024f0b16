/*
 * Keeps a texture in memory only while it is needed: it loads the texture from Resources on
 * enable, or on becoming visible if visibility loading is on, and unloads it on disable or on
 * becoming invisible.
 */
using UnityEngine;

/// <summary>
/// Assumes a direct reference to the LOD's mesh renderer set on the prefab.
/// </summary>
public class TextureLoader : MonoBehaviour {

    public string PathToTexture;
    public MeshRenderer meshRenderer;

    public bool loadUnloadOnVisibility = false;

    Material material;
    Texture2D texture;

    // Use this for initialization
    void Awake () {
        // Reading material gives this renderer its own material instance, so setting its texture
        // leaves shared materials untouched.
        material = meshRenderer.material;
    }
	
    void OnBecameInvisible() {
        if ( loadUnloadOnVisibility )
        {
            OnDisable();
        }
    }

    void OnBecameVisible() {
        if ( loadUnloadOnVisibility )
        {
            OnEnable();
        }
    }

    void OnDisable() {
        material.mainTexture = null;
        if ( texture != null )
        {
            Resources.UnloadAsset( texture );
            // Clearing the reference makes the next enable load the texture again instead of
            // reusing the unloaded asset.
            texture = null;
        }
    }

    void OnEnable() {
        if ( texture == null )
        {
            texture = Resources.Load<Texture2D>( PathToTexture );
        }
        material.mainTexture = texture;
    }

}
