/*
 * Tests that build UI widgets and input handling in code and drive them through a simulated player
 * loop. Each test first calls TestSetup.ResetPlayer, or boots the game to its main menu, so no
 * state carries over between tests. It then adds components to fresh GameObjects, advances time
 * with Player.Frame or Player.Run, and asserts on the resulting positions, sizes, mesh data or
 * state. The Child helper nests objects so the layout components see them as children, and
 * SubmitReceiver records the text an input field submits.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class WidgetTests
{
	/// <summary>
	/// Stands in as the input field's eventReceiver. OnSubmit reads UIInputDirect.current.text at
	/// the moment it is called and keeps it for the assertions.
	/// </summary>
	public class SubmitReceiver : MonoBehaviour
	{
		public string submitted;
		void OnSubmit() { submitted = UIInputDirect.current.text; }
	}

	/// <summary>
	/// Sets the new object's parent before adding the component, and returns that component so
	/// callers can configure it directly.
	/// </summary>
	static T Child<T>(Component parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	[Fact]
	public void ContainerResizeMovesAnchoredChildrenAndSplitsGridCells()
	{
		TestSetup.ResetPlayer();
		UIContainer root = new GameObject("Root").AddComponent<UIContainer>();
		root.layoutChildren = true;
		root.size = new Vector2(200f, 100f);
		UIContainer left = Child<UIContainer>(root, "Left");
		left.HorizontalAnchor = HorizontalAnchor.Left;
		left.transform.localPosition = new Vector3(-80f, 0f, 0f);
		UIGridAligner row = Child<UIGridAligner>(root, "Row");
		row.HorizontalAnchor = HorizontalAnchor.LeftAndRight;
		row.VerticalAnchor = VerticalAnchor.Top;
		row.layoutChildren = true;
		row.size = new Vector2(180f, 50f);
		UIContainer a = Child<UIContainer>(row, "A");
		UIContainer b = Child<UIContainer>(row, "B");
		UISpriteContainer icon = Child<UISpriteContainer>(root, "Icon");
		icon.HorizontalAnchor = HorizontalAnchor.Right;
		icon.VerticalAnchor = VerticalAnchor.TopAndBottom;
		icon.Square = true;
		icon.transform.localScale = new Vector3(20f, 20f, 1f);

		// The root grows by 60 in width and 40 in height. Left stays 20 from the left edge, which
		// moves from -100 to -130, so it ends at -110. Row stretches from 180 to 240 and rises by
		// half the height gain, to 20. Its two cells split 240 into halves of 120, centred at -60
		// and 60. Icon follows the right edge by 30 and keeps its 20 by 20 scale.
		root.SetSizeAndDoLayout(new Vector2(260f, 140f));

		Assert.Equal(-110f, left.transform.localPosition.x);
		Assert.Equal(new Vector2(240f, 50f), row.size);
		Assert.Equal(20f, row.transform.localPosition.y);
		Assert.Equal(-60f, a.transform.localPosition.x);
		Assert.Equal(60f, b.transform.localPosition.x);
		Assert.Equal(120f, b.size.x);
		Assert.Equal(30f, icon.transform.localPosition.x);
		Assert.Equal(new Vector3(20f, 20f, 1f), icon.transform.localScale);
	}

	[Fact]
	public void SlotProgressBarLaysSlotsOutOnItsGridAndFillsTheProgress()
	{
		TestSetup.ResetPlayer();
		GameObject slot = new GameObject("Slot");
		SlotProgressBarSlot prefab = slot.AddComponent<SlotProgressBarSlot>();
		prefab.On = Child<Transform>(slot.transform, "On").gameObject;
		prefab.Off = Child<Transform>(slot.transform, "Off").gameObject;
		GameObject go = new GameObject("Bar");
		UIGrid grid = go.AddComponent<UIGrid>();
		grid.cellWidth = 50f;
		SlotProgressBar bar = go.AddComponent<SlotProgressBar>();
		bar.SlotPrefab = slot;
		// Progress changes between frames, so the second frame must update slots that were already
		// created rather than only building new ones.
		bar.Progress = 2;

		Player.Frame();
		bar.Progress = 3;
		Player.Frame();

		Assert.Equal(4, bar.Slots.Count);
		for (int i = 0; i < 4; i++)
		{
			// A cellWidth of 50 places slot i at x = 50 * i.
			Assert.Equal(50f * i, bar.Slots[i].transform.localPosition.x);
			Assert.Equal(i < 3, bar.Slots[i].IsOn);
			Assert.Equal(i >= 3, bar.Slots[i].Off.activeSelf);
		}
	}

	[Fact]
	public void VirtualScrollListKeepsOnlyRowsNearTheVisibleArea()
	{
		TestSetup.ResetPlayer();
		UIScrollableHorizontalPanelBase panel = new GameObject("Panel").AddComponent<UIScrollableHorizontalPanelBase>();
		panel.size = new Vector2(300f, 300f);
		UIContainer element = new GameObject("Element").AddComponent<UIContainer>();
		element.size = new Vector2(100f, 100f);
		VirtualScrollList list = new VirtualScrollList();
		Dictionary<int, GameObject> shown = new Dictionary<int, GameObject>();
		list.Initialize(panel, element.gameObject, 1);
		list.ElementCreated = delegate(GameObject e, int index) { shown[index] = e; };
		list.ElementDeleted = delegate(GameObject e, int index) { shown.Remove(index); };

		// Elements are 100 high in a 300-high panel, so only a few rows near the visible area
		// should exist. The test expects the top of the list to hold the highest indices.
		list.SetItemsCount(20);
		list.ScrollToTop();
		Assert.Equal(new[] { 14, 15, 16, 17, 18, 19 }, Sorted(shown.Keys));

		list.ScrollToIndex(2);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, Sorted(shown.Keys));
		// Element 2 is centred at y = 2 * 100 + 50 = 250, and at half the element width, 50, on x.
		Assert.Equal(new Vector3(50f, 250f, 0f), shown[2].transform.localPosition);
		Assert.Same(panel.ScrollRoot, shown[2].transform.parent);
		Assert.Equal(-100f, panel.Scroll.y);
	}

	static int[] Sorted(IEnumerable<int> keys)
	{
		List<int> list = new List<int>(keys);
		list.Sort();
		return list.ToArray();
	}

	[Fact]
	public void TextureQuadShowsOneImageOfItsSheetAtItsMeshScale()
	{
		TestSetup.ResetPlayer();
		TextureQuad quad = new GameObject("Quad").AddComponent<TextureQuad>();
		quad.sheetRows = 2;
		quad.sheetColumns = 2;
		quad.indexInSheet = 3;
		quad.meshScale = new Vector2(2f, 1f);
		quad.enableGradient = true;
		quad.color2 = Color.red;

		// Index 3 in a 2 by 2 sheet is expected to map to u 0.5 to 1 and v 0 to 0.5. The vertices
		// are half of meshScale, so they span ±1 on x and ±0.5 on y.
		Player.Frame();

		Mesh mesh = quad.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(new Vector3(-1f, -0.5f, 0f), mesh.vertices[0]);
		Assert.Equal(new Vector3(1f, 0.5f, 0f), mesh.vertices[3]);
		Assert.Equal(new Vector2(0.5f, 0f), mesh.uv[0]);
		Assert.Equal(new Vector2(1f, 0.5f), mesh.uv[3]);
		Assert.Equal(new[] { 0, 2, 1, 1, 2, 3 }, mesh.triangles);
		// With the gradient enabled, vertex 0 takes color2 while vertex 3 stays white.
		Assert.Equal(Color.red, mesh.colors[0]);
		Assert.Equal(Color.white, mesh.colors[3]);
	}

	[Fact]
	public void RepeatableTextureTilesByItsScaleAndScrollsWithTime()
	{
		TestSetup.ResetPlayer();
		UIRepeatableTexture texture = new GameObject("Tiles").AddComponent<UIRepeatableTexture>();
		texture.transform.localScale = new Vector3(512f, 256f, 1f);
		texture.repeatSize = new Vector2(128f, 128f);
		texture.scrollSpeed = new Vector2(0.5f, 0f);

		// A scale of 512 by 256 over a 128 repeat size gives 4 by 2 tiles. Two seconds at 0.5 per
		// second add 1 to u, so uv[0] becomes (4 + 1, 2) and uv[2] becomes (0 + 1, 0).
		Player.Run(2f);
		BetterList<Vector3> verts = new BetterList<Vector3>();
		BetterList<Vector2> uvs = new BetterList<Vector2>();
		BetterList<Color> cols = new BetterList<Color>();
		texture.OnFill(verts, uvs, cols);

		Assert.Equal(4, verts.size);
		Assert.True(uvs[0] == new Vector2(5f, 2f));
		Assert.True(uvs[2] == new Vector2(1f, 0f));
	}

	[Fact]
	public void InputFieldTakesTextFromTheOnScreenKeyboardAndSubmitsIt()
	{
		TestSetup.ResetPlayer();
		GameObject go = new GameObject("NameInput");
		UILabel label = Child<UILabel>(go.transform, "Label");
		label.font = new GameObject("Font").AddComponent<UIFont>();
		UIInputDirect input = go.AddComponent<UIInputDirect>();
		input.caretLabel = Child<UILabel>(go.transform, "Caret");
		input.maxChars = 5;
		SubmitReceiver receiver = new GameObject("Receiver").AddComponent<SubmitReceiver>();
		input.eventReceiver = receiver.gameObject;

		// The field must be the selected object before the keyboard reports done. The twelve typed
		// characters are then expected to be cut to maxChars, 5, both in the submitted text and in
		// the field, and the field is expected to lose its selection.
		UICamera.selectedObject = go;
		TouchScreenKeyboard.Current.text = "Skateboarder";
		TouchScreenKeyboard.Current.done = true;
		Player.Frame();

		Assert.Equal("Skate", receiver.submitted);
		Assert.Equal("Skate", input.text);
		Assert.False(input.selected);
	}

	[Fact]
	public void InputManagerSeesAHeldFingerOnceThoughItIsAlsoMouseButtonZero()
	{
		TestSetup.ResetPlayer();
		InputManager input = new InputManager();
		List<int> downs = new List<int>();
		input.Down += delegate(InputManager manager, int index, Vector2 position) { downs.Add(index); };

		// The press is held across two frames and two updates. The second update checks that a
		// finger already down raises no second Down event.
		Player.Press(new Vector2(10f, 20f));
		Player.Frame();
		input.Update();
		Player.Frame();
		input.Update();

		Assert.Equal(new[] { 0 }, downs.ToArray());
		Assert.Equal(new Vector2(10f, 20f), input.GetPosition(0));
	}

	// J51: the arrow keys move the selection through the shown view's buttons and Return clicks
	// the selected one, as a game pad does: the quit question is answered "Cancel", and Play is
	// chosen.
	[Fact]
	public void ArrowKeysSelectAButtonOfTheShownViewAndReturnClicksIt()
	{
		Game game = TestSetup.BootToMainMenu();
		Boot.Command("key Escape", new StringWriter());
		Player.Run(1f);
		MessageBoxView box = game.GameMenu.GetView<MessageBoxView>();
		Assert.True(box.gameObject.activeSelf);

		Boot.Command("key DownArrow", new StringWriter());
		Boot.Command("key RightArrow", new StringWriter());
		// One DownArrow followed by one RightArrow is expected to land on button1.
		Assert.Same(box.button1, UICamera.selectedObject);
		Boot.Command("key Return", new StringWriter());
		Player.Run(1f);

		Assert.False(box.gameObject.activeSelf);
		// QuitRequested staying false shows that the chosen button did not confirm quitting.
		Assert.False(Boot.QuitRequested);

		// Back in the menu, the keys alone start a run.
		Boot.Command("key DownArrow", new StringWriter());
		Boot.Command("key Return", new StringWriter());
		// A second of play lets the menu finish its transition before the state is checked.
		Player.Run(1f);
		Assert.Equal(Game.State.Playing, game.CurrentState);
	}
}
