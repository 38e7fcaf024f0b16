using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;

/// <summary>
/// Runs in the editor too, so OnEnable builds a hidden preview instance outside play mode.
/// </summary>
[ExecuteInEditMode]
public class Instantiator2 : MonoBehaviour
{
	[System.NonSerializedAttribute]
	public bool ApplyParametersAsDefault = true;
	[System.NonSerializedAttribute]
	public bool DisableAutomaticInstanceCreation = false;

	[SerializeField]
	GameObject prefab;

	[SerializeField]
	string jsonString;

	public static bool DisableInstantiation = false;
	GameObject instance;
	Hashtable paramTable = new Hashtable();

	protected string JsonString
	{
		get { return jsonString; }
	}

	/// <summary>
	/// Cached reflection results; rebuilt only when asked or still null, so it goes stale if
	/// components on instance change.
	/// </summary>
	List<ComponentPropertyInfo> storedComponentProperties;

	/// <summary>
	/// Applies the parameters.
	/// </summary>
	void ApplyParameters()
	{
        ApplyParameters(false);
	}

    /// <summary>
    /// Applies the parameters.
    /// </summary>
    public void ApplyParameters(bool readPropertyInfos)
    {
        // Throws if instance is null, because GetPublishedProperties reads its components.
        if (readPropertyInfos || storedComponentProperties == null)
        {
            storedComponentProperties = new List<ComponentPropertyInfo>(GetPublishedProperties(instance));
        }

        // Only top-level keys matching a published property name are applied; a non-table or
        // unparsable string applies nothing.
        var root = MyMiniJSON.jsonDecode(jsonString) as Hashtable;
        if (root != null)
        {
            foreach (var pair in storedComponentProperties)
            {
                if (root.ContainsKey(pair.propertyInfo.Name))
                {
                    // Each value is passed as its ToString() text, so nested values arrive as text
                    // rather than tables; a null stays null.
                    object value = root[pair.propertyInfo.Name];
                    JsonSerializer.SetPropertyFromTableEntry(pair.component, pair.propertyInfo, value != null ? value.ToString() : null);
                }
            }
        }
    }


	/// <summary>
	/// Replaces the stored JSON before applying, so a later StoreParameters can overwrite it again.
	/// </summary>
	protected void ApplyParameters(string jsonString)
	{
		this.jsonString = jsonString;
		ApplyParameters();
	}

	/// <summary>
	/// Destroies the Instantiator instance.
	/// </summary>
	void DestroyPrefabInstance()
	{
		if(instance != null)
		{
			// Destroy is deferred and unavailable in edit mode, hence DestroyImmediate there.
			if(!Application.isPlaying)
			{
				DestroyImmediate(instance.gameObject);
			}
			else
			{
				Destroy(instance.gameObject);
			}
			instance = null;
		}
	}

	/// <summary>
	/// Get the my instance.
	/// </summary>
	/// <returns>
	/// The instance.
	/// </returns>
	public GameObject GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// Builds the instance on demand; still returns null when no prefab is available.
	/// </summary>
	public T GetInstanceAs<T>() where T : Component
	{
		if(instance == null)
		{
			RebuildPrefabInstance(ApplyParametersAsDefault);
		}

		return instance != null ? instance.GetComponent<T>() : null;
	}

	/// <summary>
	/// Gets the stored parameter by key.
	/// </summary>
	/// <returns>
	/// The parameter.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	public string GetParameter(string key)
	{
		// Nothing in this class writes paramTable, so this returns null unless something else
		// fills it.
		return paramTable[key] as string;
	}

	protected virtual GameObject GetPrefab()
	{
		return prefab;
	}

	public static IEnumerable<ComponentPropertyInfo> GetPublishedProperties(GameObject instance)
	{
		// Only MonoBehaviour properties marked ShowInPrefab are published.
		foreach(MonoBehaviour comp in instance.GetComponents<MonoBehaviour>())
		{
			Type t = comp.GetType();

			foreach(PropertyInfo info in t.GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				if(info.MemberType == MemberTypes.Property)
				{
					object[] customAttributes = info.GetCustomAttributes(typeof(ShowInPrefab), false);

					if(customAttributes.Length > 0)
					{
						var ret = new ComponentPropertyInfo();
						ret.component = comp;
						ret.propertyInfo = info;

						yield return ret;
					}
				}
			}
		}

		// Recurses into nested Instantiator2 instances, so their properties flatten into one list;
		// a name shared at two levels receives the same JSON value. One not built yet has none.
		var subInstantiators = instance.GetComponents<Instantiator2>();

		foreach(var subInstantiator in subInstantiators)
		{
			if(subInstantiator.GetInstance() == null)
			{
				continue;
			}

			var subPropertyInfos = GetPublishedProperties(subInstantiator.GetInstance());

			foreach(var subPropertyInfo in subPropertyInfos)
			{
				yield return subPropertyInfo;
			}
		}
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable()
	{
		if(!DisableAutomaticInstanceCreation && !DisableInstantiation)
		{
			DestroyPrefabInstance();
		}
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		if(!DisableAutomaticInstanceCreation && !DisableInstantiation && instance == null)
		{
			RebuildPrefabInstance(ApplyParametersAsDefault);
		}
	}

	/// <summary>
	/// Called when the prefab ins instance has been created.
	/// </summary>
	/// <param name='instance'>
	/// Instance.
	/// </param>
	protected virtual void PrefabInstanceCreated(GameObject instance)
	{
	}

	/// <summary>
	/// Rebuilds the prefab instance.
	/// </summary>
	protected void RebuildPrefabInstance(bool applyParameters)
	{
		DestroyPrefabInstance();

		// The serialized prefab wins; the virtual GetPrefab is only consulted when it is unset.
		GameObject p = (prefab != null) ? prefab : GetPrefab();

		if(p != null)
		{
			instance = (GameObject)GameObject.Instantiate(p);
			// The unsigned cast makes negative instance ids print as large positive numbers.
			instance.name = "_temp_" + (uint)instance.GetInstanceID();

            NGUITools.SetLayer(instance, this.gameObject.layer);

			if(Application.isPlaying)
			{
                instance.transform.parent = this.transform;

				instance.transform.localScale = Vector3.one;
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localRotation = Quaternion.identity;

				// DontSave keeps the generated instance out of saved scenes and prefabs.
				SetHideFlags(instance.transform, HideFlags.DontSave);
			}
			else
			{
                // In edit mode the instance is not parented, so world transforms are copied
                // instead.
                instance.transform.localScale = this.transform.lossyScale;
		        instance.transform.position = this.transform.position;
		        instance.transform.rotation = this.transform.rotation;

				SetHideFlags(instance.transform, HideFlags.DontSave | HideFlags.HideInHierarchy | HideFlags.NotEditable);
			}

			// The properties are read again, as the instance is new.
			if(applyParameters)
			{
				ApplyParameters(true);
			}

			// Runs after placement, hide flags and parameters are set.
			PrefabInstanceCreated(instance);
		}
	}

	public void SetHideFlags(Transform p, HideFlags flags)
	{
		p.hideFlags = flags;
		p.gameObject.hideFlags = flags;

		foreach(Transform c in p)
		{
			SetHideFlags(c, flags);
		}
	}

	/// <summary>
	/// Store serializable parameters.
	/// </summary>
	public void StoreParameters()
	{

		// With no live instance, the old jsonString stays as it is.
		if(instance != null)
		{
			var objParams = new Hashtable();

			foreach(var propertyInfo in GetPublishedProperties(instance))
			{
				object value;
				if(JsonSerializer.GetPropertyToTableEntry(propertyInfo.component, propertyInfo.propertyInfo, out value))
				{
					objParams[propertyInfo.propertyInfo.Name] = value;
				}
			}

			jsonString = MyMiniJSON.jsonEncode(objParams, false, 0);
		}
	}

	/// <summary>
	/// Setting the prefab always rebuilds, even when the value is unchanged.
	/// </summary>
	public GameObject Prefab
	{
		get { return prefab; }
		set 
		{ 
			prefab = value;

			// when changed recreate it
			RebuildPrefabInstance(ApplyParametersAsDefault);
		}
	}
}
