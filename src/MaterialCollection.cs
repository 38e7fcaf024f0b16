using UnityEngine;

public class MaterialCollection : MonoBehaviour
{
	/// <summary>
	/// Static, so it affects every collection. It is read only when a cache is first built.
	/// Renderer.materials gives per-renderer material instances instead of shared assets.
	/// </summary>
	public static bool		DontUseShared = false;

	public string			ID;			// String defining the id of the collection
	public Renderer[]		renderers;
	public MaterialCollection[]		additionalMaterials;			// Link to other material collections

	// Need a list of all used materials (include children)
	
	Material[]				materials;
	
	/// <summary>
	/// Built on first read and cached. Later renderer changes are not picked up. Renderers with 2
	/// and 3 materials give an array of 5.
	/// </summary>
	public Material[] Materials
	{
		get
		{
			if ( materials == null )
			{
				// Ok, redo collection
				int count = 0;
				for (int i=0; i < renderers.Length; i++)
				{
					count += renderers[i].sharedMaterials.Length;
				}
				
				materials = new Material[count];
				int mcount = 0;
				for (int j=0; j < renderers.Length; j++)
				{
					for (int m=0; m < renderers[j].sharedMaterials.Length; m++)
					{
						// iTween gets confused if we pass it a shared material as target (major bug in iTween?) Or is it because the object is clone and it is confused?
						materials[mcount] = DontUseShared ? renderers[j].materials[m] : renderers[j].sharedMaterials[m];
						mcount++;
					}
				}
			}
			return materials;
		}
	}
}
