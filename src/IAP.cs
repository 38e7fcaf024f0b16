/// <summary>
/// The store as the second loader (LoadingUI) starts it: once the game is loaded, the purchases
/// the player already owns are restored through the director's InAppPurchaseManager.
/// </summary>
public class IAP
{
	private static IAP instance;

	public static IAP Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new IAP();
			}
			return instance;
		}
	}

	public void Initialize()
	{
		FiberCtrl.Pool.Run(GameDirector.Instance.InAppPurchaseManager.RestoreAppPurchases(delegate(bool succeed) { }));
	}
}
