/*
 * Switches a row of tabs: the selected index activates that tab's on object and every other tab's
 * off object, and can raise TabIndexChanged.
 */
using UnityEngine;

public class UITab : MonoBehaviour {

	[System.Serializable]
	public class Tab {
		public GameObject tabOn;
		public GameObject tabOff;

		public void SetOnOff( bool on) {
			tabOn.SetActive( on);
			tabOff.SetActive( !on);
		}
	}

	public Tab[] tabs;
	public int TabIndex;

	public System.Action<int> TabIndexChanged;


	public void TabClicked(GameObject tabButton) {
		// Button names carry a 1-based number: "Tab2" parses to 2 and selects index 1.
		int indx = int.Parse (tabButton.name.Replace ("Tab", string.Empty));
		SetTabIndex (indx - 1, true);
	}
	
	public void SetTabIndex(int indx, bool toggleAction) {
		// Selecting the current index does nothing and raises no event.
		if (TabIndex != indx) {
			TabIndex = indx;
			ChangeTabON ();

			if (toggleAction && TabIndexChanged != null) {
				TabIndexChanged (TabIndex);
			}
		}
	}

	void ChangeTabON() {
		for (int i = 0; i < tabs.Length; i++) {
			tabs[i].SetOnOff(i == TabIndex);
		}
	}

	// Use this for initialization
	void Start () {
		// Start forces index 0 without raising TabIndexChanged.
		TabIndex = 0;
		ChangeTabON ();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
