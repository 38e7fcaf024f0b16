using UnityEngine;

public class TournamentEndedTotalRewards : MonoBehaviour
{
	public UILabel bucksLabel;
	public UILabel coinsLabel;
	public GameObject bucksPivot;
	public GameObject coinsPivot;
	public Transform centerPosition;
	private Vector3[] positions;
	/// <summary>
	/// A pivot is hidden when its amount is 0 or less; when only one amount shows, that pivot moves
	/// to the centre position, and both are back in their places first.
	/// </summary>
	public void UpdateUI (int totalCoins, int totalBucks)
	{
		if (positions == null) {
			positions = new Vector3[] { coinsPivot.transform.localPosition, bucksPivot.transform.localPosition };
		}
		coinsPivot.transform.localPosition = positions [0];
		bucksPivot.transform.localPosition = positions [1];
		bool hasBucks = totalBucks > 0;
		bucksPivot.SetActive (hasBucks);
		if (hasBucks) {
			bucksLabel.text = totalBucks.FormatNumber ();
		}
		bool hasCoins = totalCoins > 0;
		coinsPivot.SetActive (hasCoins);
		if (hasCoins) {
			coinsLabel.text = totalCoins.FormatNumber ();
		}
		if (hasCoins && !hasBucks) {
			coinsPivot.transform.localPosition = centerPosition.localPosition;
		} else if (hasBucks && !hasCoins) {
			bucksPivot.transform.localPosition = centerPosition.localPosition;
		}
	}

}
