// Replacement for Prime31's AbstractManager: the base of the plugin managers that receive the
// native side's messages by method name. initialize puts the manager on a kept-alive GameObject
// named after its type, once, so SendMessage to that object reaches it.
using System;
using UnityEngine;

namespace Prime31
{
	public class AbstractManager : MonoBehaviour
	{
		public static void initialize(Type type)
		{
			if (GameObject.Find(type.Name) != null)
			{
				return;
			}
			GameObject go = new GameObject(type.Name);
			go.AddComponent(type);
			DontDestroyOnLoad(go);
		}
	}
}
