// Replacement for NGUI's UICamera: the event sender of a UI camera. Each frame one of them reads
// the pointer (Input's mouse, which touches drive) and sends OnPress(true), OnDrag(delta),
// OnPress(false), OnReleaseAtPos(pos) and OnClick to the object the pointer went down on;
// the topmost object under a point is the nearest active BoxCollider on a layer the camera
// draws and takes events for, trying cameras from the highest depth down (a plain stand-in for
// NGUI's raycast). Tap(go) is the start's tap on a named object.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static List<UICamera> mList = new List<UICamera>();
	static GameObject mSelected;
	static GameObject mPressed;
	static bool mDragged = false;
	static Vector2 mPressPos;
	static Vector2 mLastPos;

	/// <summary>
	/// Pointer travel in pixels after which a press no longer counts as a click.
	/// </summary>
	const float clickThreshold = 10f;

	/// <summary>
	/// The camera that sent, or is sending, the last event.
	/// </summary>
	static public Camera currentCamera;

	/// <summary>
	/// Layers this camera sends events to (besides drawing them).
	/// </summary>
	public LayerMask eventReceiverMask = -1;

	/// <summary>
	/// Whether keys and a game pad drive the UI too; kept only, as just the pointer sends events here.
	/// </summary>
	public bool useKeyboard = true;
	public bool useController = true;

	/// <summary>
	/// The object that has the focus (an input field being typed in, the last pressed object).
	/// Changing it sends OnSelect(false) to the old one and OnSelect(true) to the new one, each
	/// only while active.
	/// </summary>
	static public GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null && old.activeInHierarchy) Notify(old, "OnSelect", false);
			if (mSelected != null && mSelected.activeInHierarchy) Notify(mSelected, "OnSelect", true);
		}
	}

	/// <summary>
	/// Whether the object is the selected one or the one held down.
	/// </summary>
	static public bool IsHighlighted(GameObject go)
	{
		return go != null && (go == mSelected || go == mPressed);
	}

	/// <summary>
	/// The UI camera that draws the layer, if any.
	/// </summary>
	static public UICamera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		for (int i = 0; i < mList.Count; ++i)
		{
			UICamera uic = mList[i];
			Camera cam = uic.GetComponent<Camera>();
			if (cam != null && (cam.cullingMask & mask) != 0) return uic;
		}
		return null;
	}

	/// <summary>
	/// A tap on the object, as NGUI sends it: the object becomes the pressed and selected one,
	/// then gets OnPress(true), OnPress(false) and OnClick.
	/// </summary>
	static public void Tap(GameObject go)
	{
		if (go == null) return;

		UICamera uic = FindCameraForLayer(go.layer);
		if (uic != null) currentCamera = uic.GetComponent<Camera>();

		mPressed = go;
		selectedObject = go;
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		mPressed = null;
	}

	/// <summary>
	/// The topmost object under the screen point, or null; sets currentCamera to the camera
	/// that sees it.
	/// </summary>
	static public GameObject HitTest(Vector2 screenPos)
	{
		List<UICamera> cams = new List<UICamera>();
		for (int i = 0; i < mList.Count; ++i)
			if (mList[i].enabled && mList[i].gameObject.activeInHierarchy && mList[i].GetComponent<Camera>() != null) cams.Add(mList[i]);
		cams.Sort(delegate(UICamera a, UICamera b) { return b.GetComponent<Camera>().depth.CompareTo(a.GetComponent<Camera>().depth); });

		Object[] colliders = Object.FindObjectsOfType(typeof(BoxCollider));

		for (int c = 0; c < cams.Count; ++c)
		{
			Camera cam = cams[c].GetComponent<Camera>();
			int mask = cam.cullingMask & cams[c].eventReceiverMask;
			GameObject best = null;
			float bestDistance = float.MaxValue;

			for (int i = 0; i < colliders.Length; ++i)
			{
				BoxCollider box = (BoxCollider)colliders[i];
				GameObject go = box.gameObject;
				if (!box.enabled || !go.activeInHierarchy || (mask & (1 << go.layer)) == 0) continue;

				float distance;
				if (ScreenRectContains(cam, box, screenPos, out distance) && distance < bestDistance)
				{
					best = go;
					bestDistance = distance;
				}
			}

			if (best != null)
			{
				currentCamera = cam;
				return best;
			}
		}
		return null;
	}

	// Whether the box, as the camera shows it, covers the point; distance is how far in front of
	// the camera its nearest corner lies.
	static bool ScreenRectContains(Camera cam, BoxCollider box, Vector2 point, out float distance)
	{
		Transform t = box.transform;
		Vector3 half = box.size * 0.5f;
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		distance = float.MaxValue;

		for (int i = 0; i < 8; ++i)
		{
			Vector3 corner = box.center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
			Vector3 sp = cam.WorldToScreenPoint(t.TransformPoint(corner));
			minX = Mathf.Min(minX, sp.x);
			maxX = Mathf.Max(maxX, sp.x);
			minY = Mathf.Min(minY, sp.y);
			maxY = Mathf.Max(maxY, sp.y);
			distance = Mathf.Min(distance, sp.z);
		}
		return point.x >= minX && point.x <= maxX && point.y >= minY && point.y <= maxY;
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	void OnEnable()
	{
		if (!mList.Contains(this)) mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}

	// The first UI camera in the list reads the pointer for all of them.
	void Update()
	{
		for (int i = mList.Count - 1; i >= 0; --i)
			if (mList[i] == null) mList.RemoveAt(i);
		if (mList.Count == 0 || mList[0] != this) return;

		Vector2 pos = Input.mousePosition;

		if (Input.GetMouseButtonDown(0))
		{
			mPressed = HitTest(pos);
			mPressPos = pos;
			mDragged = false;
			selectedObject = mPressed;
			Notify(mPressed, "OnPress", true);
		}
		else if (Input.GetMouseButton(0) && mPressed != null)
		{
			Vector2 delta = pos - mLastPos;
			if (delta != Vector2.zero)
			{
				if ((pos - mPressPos).magnitude > clickThreshold) mDragged = true;
				Notify(mPressed, "OnDrag", delta);
			}
		}

		if (Input.GetMouseButtonUp(0) && mPressed != null)
		{
			GameObject pressed = mPressed;
			mPressed = null;
			Notify(pressed, "OnPress", false);
			Notify(pressed, "OnReleaseAtPos", pos);
			if (!mDragged && HitTest(pos) == pressed) Notify(pressed, "OnClick", null);
		}

		mLastPos = pos;
	}
}
