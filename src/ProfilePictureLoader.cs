/*
 * Shows a user's portrait: the default picture and progress indicator appear at once, and the
 * loaded texture replaces the default only on success.
 */
using UnityEngine;
public class ProfilePictureLoader : MonoBehaviour
{
	public GameObject progressIndicator;
	public TextureQuad profilePicture;
	public GameObject defaultPicture;
	private CloudUser latestUser;

	public void UpdateUI(FacebookClient facebookClient, CloudUser user)
	{
		latestUser = user;
		profilePicture.gameObject.SetActive(false);
		defaultPicture.SetActive(true);
		progressIndicator.SetActive(true);
		FiberCtrl.Pool.Run(facebookClient.LoadPortrait(user.FacebookId, delegate(object error, Texture2D texture)
		{
			// A later UpdateUI call replaces latestUser, so a slow load for an earlier user cannot
			// overwrite the newer picture.
			if (latestUser == user)
			{
				if (error == null && texture != null)
				{
					profilePicture.gameObject.SetActive(true);
					defaultPicture.SetActive(false);
					profilePicture.SetTexture(texture);
				}
				else
				{
					profilePicture.gameObject.SetActive(false);
					defaultPicture.SetActive(true);
				}
				progressIndicator.SetActive(false);
			}
		}), true);
	}
}
