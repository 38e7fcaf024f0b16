using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class EngineTests
{
	public static List<string> Log = new List<string>();

	public class Recorder : MonoBehaviour
	{
		void Awake() { Log.Add("Awake"); }
		void OnEnable() { Log.Add("OnEnable"); }
		void Start() { Log.Add("Start"); }
		void Update() { Log.Add("Update"); }
		void LateUpdate() { Log.Add("LateUpdate"); }
		void OnDisable() { Log.Add("OnDisable"); }
		void OnDestroy() { Log.Add("OnDestroy"); }
	}

	[Serializable]
	public class Settings
	{
		public int level;
	}

	public class Holder : MonoBehaviour
	{
		public GameObject child;
		public Recorder childRecorder;
		public GameObject outside;
		public List<int> numbers = new List<int>();
		public Settings settings = new Settings();
		[SerializeField] float speed;
		public float Speed { get { return speed; } set { speed = value; } }
		[NonSerialized] public int notCopied = 7;
		public KeyCode key;
		public Vector3 offset;
		public TextAsset notes;
		public int awakes;
		void Awake() { awakes++; }
	}

	public class Waiter : MonoBehaviour
	{
		public IEnumerator Wait(float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Log.Add("waited");
		}

		public IEnumerator Outer()
		{
			Log.Add("outer start");
			yield return Inner();
			Log.Add("outer end " + Time.frameCount);
		}

		IEnumerator Inner()
		{
			Log.Add("inner " + Time.frameCount);
			yield return null;
			Log.Add("inner " + Time.frameCount);
		}
	}

	public class Killer : MonoBehaviour
	{
		public GameObject target;
		void Update() { Destroy(target); Log.Add("same frame " + (target != null)); }
	}

	public class Loader : MonoBehaviour
	{
		public string level;
		void Update() { Application.LoadLevel(level); }
	}

	public EngineTests()
	{
		TestSetup.ResetPlayer();
		Log.Clear();
	}

	[Fact]
	public void MessagesComeInUnityOrder()
	{
		Player.RegisterScene("Main", delegate { new GameObject("R").AddComponent<Recorder>(); });
		Player.LoadScene("Main");
		Assert.Equal(new[] { "Awake", "OnEnable" }, Log);
		Player.Frame();
		Player.Frame();
		GameObject.Find("R").SetActive(false);
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "Update", "LateUpdate", "OnDisable" }, Log);
	}

	[Fact]
	public void WaitForSecondsCountsScaledFrames()
	{
		Waiter w = new GameObject("W").AddComponent<Waiter>();
		w.StartCoroutine(w.Wait(1f));
		Player.Run(29f / 30f);
		Assert.Empty(Log);
		Player.Frame();
		Assert.Equal(new[] { "waited" }, Log);

		Time.timeScale = 0.5f;
		w.StartCoroutine(w.Wait(1f));
		Player.Run(59f / 30f);
		Assert.Single(Log);
		Player.Frame();
		Assert.Equal(2, Log.Count);
	}

	[Fact]
	public void NestedEnumeratorRunsInsideItsParent()
	{
		Waiter w = new GameObject("W").AddComponent<Waiter>();
		Coroutine c = w.StartCoroutine(w.Outer());
		Assert.Equal(new[] { "outer start", "inner 0" }, Log);
		Player.Frame();
		Assert.Equal(new[] { "outer start", "inner 0", "inner 1", "outer end 1" }, Log);
	}

	[Fact]
	public void DestroyWaitsForTheEndOfTheFrame()
	{
		GameObject target = new GameObject("Target");
		target.AddComponent<Recorder>();
		new GameObject("Killer").AddComponent<Killer>().target = target;
		Log.Clear();
		Player.Frame();
		Assert.Contains("same frame True", Log);
		Assert.Equal("OnDestroy", Log[Log.Count - 1]);
		Assert.True(target == null);
		Assert.False(target);
		Assert.NotNull((object)target);
		Assert.Null(GameObject.Find("Target"));
	}

	[Fact]
	public void InstantiateRepointsReferencesInsideTheCopy()
	{
		GameObject outside = new GameObject("Outside");
		GameObject root = new GameObject("Root");
		GameObject child = new GameObject("Child");
		child.transform.parent = root.transform;
		child.transform.localPosition = new Vector3(0, 2, 0);
		Recorder rec = child.AddComponent<Recorder>();
		Holder h = root.AddComponent<Holder>();
		h.child = child;
		h.childRecorder = rec;
		h.outside = outside;
		h.numbers.Add(3);
		h.settings.level = 5;
		h.Speed = 2.5f;
		h.notCopied = 9;
		root.transform.position = new Vector3(10, 0, 0);

		GameObject copy = (GameObject)UnityEngine.Object.Instantiate(root);
		Holder hc = copy.GetComponent<Holder>();
		Assert.Equal("Root(Clone)", copy.name);
		Assert.Same(copy.transform.Find("Child").gameObject, hc.child);
		Assert.Same(hc.child.GetComponent<Recorder>(), hc.childRecorder);
		Assert.Same(outside, hc.outside);
		Assert.NotSame(h.numbers, hc.numbers);
		Assert.Equal(new[] { 3 }, hc.numbers);
		Assert.NotSame(h.settings, hc.settings);
		Assert.Equal(5, hc.settings.level);
		Assert.Equal(2.5f, hc.Speed);
		Assert.Equal(7, hc.notCopied);
		Assert.Equal(2, hc.awakes);
		Assert.Equal(new Vector3(10, 2, 0), hc.child.transform.position);
	}

	[Fact]
	public void LoadLevelKeepsWhatDontDestroyOnLoadMarks()
	{
		List<string> errors = new List<string>();
		Player.RegisterScene("A", delegate
		{
			GameObject kept = new GameObject("Kept");
			UnityEngine.Object.DontDestroyOnLoad(kept);
			new GameObject("Dropped").AddComponent<Loader>().level = "B";
		});
		Player.RegisterScene("B", delegate { new GameObject("FromB"); });
		Player.LoadScene("A");
		Application.RegisterLogCallback(delegate(string text, string stack, LogType type) { errors.Add(text); });
		Player.Frame();
		Assert.NotNull(GameObject.Find("Kept"));
		Assert.Null(GameObject.Find("Dropped"));
		Assert.NotNull(GameObject.Find("FromB"));
		Assert.Equal("B", Application.loadedLevelName);
		Assert.Equal(0f, Time.timeSinceLevelLoad);
		Assert.Empty(errors);

		Application.LoadLevel("Nowhere");
		Player.Frame();
		Assert.Equal("B", Application.loadedLevelName);
		Assert.StartsWith("Level 'Nowhere' (-1) couldn't be loaded", errors[0]);
	}

	[Fact]
	public void PlayerPrefsSurviveAReset()
	{
		PlayerPrefs.SetInt("coins", 42);
		PlayerPrefs.SetString("name", "Sam");
		Player.Reset();
		Assert.Equal(42, PlayerPrefs.GetInt("coins"));
		Assert.Equal("Sam", PlayerPrefs.GetString("name"));
		Assert.Equal(1.5f, PlayerPrefs.GetFloat("coins", 1.5f));

		TestSetup.ResetPlayer();
		Assert.False(PlayerPrefs.HasKey("coins"));
	}

	[Fact]
	public void PrefabLoadsFromJsonAndInstantiates()
	{
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "EngineTests");
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "Notes.txt"), "hello");
		File.WriteAllText(Path.Combine(dir, "Thing.prefab"),
			"{\"name\":\"Thing\",\"components\":[{\"type\":\"EngineTests+Holder\",\"fields\":{" +
			"\"speed\":3.5,\"child\":{\"ref\":\"Arm\"},\"childRecorder\":{\"ref\":\"Arm\"},\"numbers\":[1,2]," +
			"\"settings\":{\"level\":4},\"key\":\"Escape\",\"offset\":[1,2,3],\"notes\":{\"resource\":\"EngineTests/Notes\"}}}]," +
			"\"children\":[{\"name\":\"Arm\",\"position\":[0,1,0],\"components\":[{\"type\":\"EngineTests+Recorder\"}]}]}");
		try
		{
			GameObject prefab = Resources.Load<GameObject>("EngineTests/Thing");
			Holder h = prefab.GetComponent<Holder>();
			Assert.Equal(0, h.awakes);
			Assert.Null(GameObject.Find("Thing"));
			Assert.Equal(3.5f, h.Speed);
			Assert.Same(prefab.transform.Find("Arm").GetComponent<Recorder>(), h.childRecorder);
			Assert.Equal(new[] { 1, 2 }, h.numbers);
			Assert.Equal(4, h.settings.level);
			Assert.Equal(KeyCode.Escape, h.key);
			Assert.Equal(new Vector3(1, 2, 3), h.offset);
			Assert.Equal("hello", h.notes.text);
			Assert.Same(prefab, Resources.Load("EngineTests/Thing"));

			Holder copy = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<Holder>();
			Assert.Equal(1, copy.awakes);
			Assert.Same(copy.transform.Find("Arm").gameObject, copy.child);
			Assert.NotNull(GameObject.Find("Thing(Clone)/Arm"));
			Assert.Null(Resources.Load("EngineTests/Missing"));
		}
		finally
		{
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void PressAndReleaseLastOneFrameEach()
	{
		Player.Press(new Vector2(100, 200));
		Player.Release();
		Player.Frame();
		Assert.True(Input.GetMouseButtonDown(0));
		Assert.Equal(TouchPhase.Began, Input.GetTouch(0).phase);
		Assert.Equal(new Vector3(100, 200, 0), Input.mousePosition);
		Player.Frame();
		Assert.False(Input.GetMouseButton(0));
		Assert.True(Input.GetMouseButtonUp(0));
		Assert.Equal(TouchPhase.Ended, Input.touches[0].phase);
		Player.Frame();
		Assert.Equal(0, Input.touchCount);
		Assert.False(Input.anyKeyDown);
	}
}
