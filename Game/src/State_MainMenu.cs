/*
 * Handles main menu buttons for rewarded video ads and links to other games. A video is offered
 * only when the TimerActivator cooldown has run out and AdManager has one ready. A fully watched
 * video restarts the cooldown and adds VideoCoins, doubled under FreeCoinsX2; otherwise a message
 * says why nothing was given.
 */
using UnityEngine;

public class State_MainMenu : MonoBehaviour
{
	[SerializeField]
	private TimerActivator timerActivator;

	public void OnVideoAdClick ()
	{
		if (timerActivator.GetRemainTime() > 0)
		{
			GameScene.Instance.confirmBox.ShowConfirm("You should wait for next video.", "OK", null, null);
		}else
			if (AdManager.Instance.IsVideoAvailable())
		{
			AdManager.Instance.PlayVideoAd(false, delegate(bool shown){
				if (shown) {
					timerActivator.ResetTimer();
					ShopManager.Instance.CoinsCount += ShopManager.Instance.VideoCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1);
					AudioManager.Instance.PlaySFX(9, 1.0f);
					GameScene.Instance.confirmBox.ShowConfirm("200 coins added.", "OK", null, null);
				}else
				{
					GameScene.Instance.confirmBox.ShowConfirm("To get coins you should watch video completely.", "OK", null, null);
				}
			});
		}else
		{
			GameScene.Instance.confirmBox.ShowConfirm("Video is not available now. Please try later.", "OK", null, null);
		}
	}

	public void OnAdClick (int id)
	{
		// Ids 0 and 1 open store pages; any other id does nothing.
		if (id == 0)
		{
			Application.OpenURL("market://details?id=com.example.firstgame");
		}else
			if (id == 1)
		{
			Application.OpenURL("market://details?id=com.example.secondgame");
		}
	}
}
