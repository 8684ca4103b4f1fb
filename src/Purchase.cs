/*
 * Drives a bike showroom. Next and Prev cycle PlayerIndex through the parallel PlayerShow and
 * PlayerPrice arrays, and each step sets the buy, play and purchased widgets from an ownership
 * flag kept in PlayerPrefs under the sprite's name. ItemShow opens the buy or not-enough panel,
 * Buy_item deducts currency and sets the flag, and Update animates the stat bars for the shown
 * bike. Rewarded videos report back through AfterWatchVideo, which grants the reward chosen by the
 * last WatchVideo call and counts views toward unlocking every bike.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SIS;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Purchase : MonoBehaviour
{

	/// <summary>
	/// Element i is bike i's picture, and its name is the PlayerPrefs key whose value 1 marks that
	/// bike owned.
	/// </summary>
	public Sprite [] PlayerShow;
	public Image iapBikeImage;
	public int [] PlayerPrice;
	public int PlayerIndex;
	/// <summary>
	/// Number of completed rewarded videos needed to unlock all bikes; the stored count is compared
	/// for equality with this.
	/// </summary>
	public int AdsToWatch;

	public GameObject BuyButton;
	public GameObject BikesWatchVideo;
	public GameObject PlayButton;
	public GameObject purchasedImg;
	public GameObject BuyCanvas;
	public GameObject NotEnough;
	public GameObject UnlockConfirmation;
	int ScoreLevels;
	public int PlayerPurchased;
	public AudioClip Sound_Touch;

	public TextMeshProUGUI Score_Txt;
	public TextMeshProUGUI ScoreMenu;

	public TextMeshProUGUI adsWatched_txt;

	public Button autumnBtn;
	public Button winterBtn;

	public Image winterLock;
	public Image autumnLock;

	public int indexLevel;

	[Header("came Scrip Params")] 
	public Image power_br;
	public Image weight_bar;
	public Image grip_bar;

	public Image nitro_bar;
	/// <summary>
	/// Progress of the stat-bar animation, grown by Description and zeroed by reset_Disctriptions;
	/// Lerp clamps it at 1.
	/// </summary>
	private float fillratio;
	/// <summary>
	/// Reward kind from the latest WatchVideo call, read by AfterWatchVideo: 1 gives currency, 3
	/// unlocks autumn, 4 unlocks winter.
	/// </summary>
	int ad;

    private void OnEnable() {
		// Paired with the unsubscribe in OnDisable, so a disabled showroom receives no completion
		// callbacks.
		ConsoliAds.onRewardedVideoAdCompletedEvent += AfterWatchVideo;
	}

    private void OnDisable() {
		ConsoliAds.onRewardedVideoAdCompletedEvent -= AfterWatchVideo;
	}

	void Start () 
	{
		// Set to 1 because Time.smoothDeltaTime, which drives the bar fill in Description, is zero
		// while timeScale is zero.
		Time.timeScale = 1f;
		PlayerIndex = 0;
		ScoreLevels = PlayerData.GetCurrency();
		indexLevel = PlayerPrefs.GetInt("LevelNumber");
		Score_Txt.text = "Free";
		iapBikeImage.sprite = PlayerShow[PlayerIndex];
		adsWatched_txt.text = PlayerPrefs.GetInt("AdsWatched").ToString();
	}

	void Update()
	{
		// Requests a rewarded ad for placement 3 every frame, the same placement WatchVideo shows.
		ConsoliAds.Instance.LoadRewarded(3);
		ScoreMenu.text = PlayerData.GetCurrency().ToString();
		if(PlayerPrefs.GetInt("AutumnUnlock")==1){
			autumnBtn.interactable = true;
			autumnLock.gameObject.SetActive(false);
		}
		if(PlayerPrefs.GetInt("WinterUnlock")==1){
			winterBtn.interactable = true;
			winterLock.gameObject.SetActive(false);
		}
		// Owning no_ads or unlockallbikes, or reaching exactly AdsToWatch views, marks every bike
		// owned and hides the video option; this repeats each frame while it holds.
		if (DBManager.isPurchased("no_ads") || PlayerPrefs.GetInt("AdsWatched")==AdsToWatch || DBManager.isPurchased("unlockallbikes")) {
			for(int i=0;i<PlayerShow.Length;i++)
			{
				PlayerPrefs.SetInt(PlayerShow[i].name,1);
			}
			BikesWatchVideo.SetActive(false);
		}
		// compare the bike
		if(PlayerIndex == 0 && power_br.fillAmount !=0.2f)
		{
			// Called each frame until the bar reaches its target: once fillratio passes 1, Lerp
			// returns exactly 0.2 and the inequality stops further calls. The other indices follow
			// the same pattern with their own values.
			Description(0.2f,168, 0.5f, 1280, 0.3f, 2540);
		}
		if(PlayerIndex == 1 && power_br.fillAmount !=0.3f)
		{
			Description(0.3f,179, 0.6f, 1300, 0.4f, 2690);
		}
		if(PlayerIndex == 2 && power_br.fillAmount !=0.4f)
		{
			Description(0.4f,190, 0.7f, 1364, 0.6f, 2980);
		}
		if(PlayerIndex == 3 && power_br.fillAmount !=0.6f)
		{
			Description(0.6f, 200, 0.8f, 1420, 0.7f, 3000);
		}
		if(PlayerIndex == 4 && power_br.fillAmount !=0.8f)
		{
			Description(0.8f, 250, 0.9f, 1500, 0.75f, 3510);
		}
	}
	public void PlaySound()
    {
		AudioSource.PlayClipAtPoint(Sound_Touch, transform.position);
    }
	public void Next() 
	{
		reset_Disctriptions();
		PlaySound();
		iapBikeImage.sprite = PlayerShow[PlayerIndex];
		// Wraps past the last bike: with five sprites, index 4 becomes 5, which exceeds 4 and
		// resets to 0.
		PlayerIndex++;
		if (PlayerIndex > PlayerShow.Length-1) 
		{
			PlayerIndex = 0;
		}
		if (PlayerIndex == 0)
		{
			BuyButton.SetActive(false);
			PlayButton.SetActive(true);
			purchasedImg.SetActive(true);
			Score_Txt.text = " Free";
		}
		iapBikeImage.sprite = PlayerShow[PlayerIndex];
		ScoreLevels = PlayerData.GetCurrency();
		// Reads 0 for a key never set, so a bike stays unowned until Buy_item or the unlock-all
		// path writes 1.
		PlayerPurchased = PlayerPrefs.GetInt(PlayerShow[PlayerIndex].name);
		// Both currency branches set the same widgets; only the ownership flag decides between the
		// buy and play states.
		if (ScoreLevels >= PlayerPrice[PlayerIndex] && PlayerIndex > 0) 
		{
			if (PlayerPurchased == 0) 
			{
				BuyButton.SetActive(true);
				PlayButton.SetActive(false);
				purchasedImg.SetActive(false);
				Score_Txt.text =  "$ " + PlayerPrice[PlayerIndex].ToString();
			}
			if (PlayerPurchased == 1)
			{
				BuyButton.SetActive(false);
				purchasedImg.SetActive(true);
				PlayButton.SetActive(true);
				Score_Txt.text = " Free";
			}
		}
		if (ScoreLevels < PlayerPrice[PlayerIndex] && PlayerIndex > 0) 
		{
			if (PlayerPurchased == 0) 
			{
				BuyButton.SetActive(true);
				purchasedImg.SetActive(false);
				PlayButton.SetActive(false);
				Score_Txt.text = "$ " + PlayerPrice[PlayerIndex].ToString();
			}
			if (PlayerPurchased == 1) 
			{
				BuyButton.SetActive(false);
				purchasedImg.SetActive(true);
				PlayButton.SetActive(true);
				Score_Txt.text = " Free";
			}
		}
	}

	public void Prev()
	{
		reset_Disctriptions();
		PlaySound();
		iapBikeImage.sprite = PlayerShow[PlayerIndex];
		// Wraps below zero to the last bike, mirroring Next.
		PlayerIndex--;
		if (PlayerIndex < 0) 
		{
			PlayerIndex = PlayerShow.Length-1;
		}
		if (PlayerIndex == 0)
		{
			BuyButton.SetActive(false);
			purchasedImg.SetActive(true);
			PlayButton.SetActive(true);
			Score_Txt.text = " Free";
		}
		iapBikeImage.sprite = PlayerShow[PlayerIndex];
		ScoreLevels = PlayerData.GetCurrency();
		PlayerPurchased = PlayerPrefs.GetInt(PlayerShow[PlayerIndex].name);
		if (ScoreLevels >= PlayerPrice[PlayerIndex] && PlayerIndex > 0) 
		{
			if (PlayerPurchased == 0)
			{
				BuyButton.SetActive(true);
				purchasedImg.SetActive(false);
				PlayButton.SetActive(false);
				Score_Txt.text =  "$ " + PlayerPrice[PlayerIndex].ToString();
			}
			if (PlayerPurchased == 1)
			{
				BuyButton.SetActive(false);
				purchasedImg.SetActive(true);
				PlayButton.SetActive(true);
				Score_Txt.text = " Free";
			}
		}
		if (ScoreLevels < PlayerPrice[PlayerIndex] && PlayerIndex > 0) 
		{
			if (PlayerPurchased == 0) 
			{
				BuyButton.SetActive(true);
				purchasedImg.SetActive(false);
				PlayButton.SetActive(false);
				Score_Txt.text =  "$ " + PlayerPrice[PlayerIndex].ToString();
			}
			if (PlayerPurchased == 1)
			{
				BuyButton.SetActive(false);
				purchasedImg.SetActive(true);
				PlayButton.SetActive(true);
				Score_Txt.text = " Free";
			}
		}
	}

	// Item Show to purchase in Showroom

	public void ItemShow()
	{
		PlaySound();
		// Reads the current currency, so a rewarded video's reward counts. Index 0 opens nothing.
		ScoreLevels = PlayerData.GetCurrency();
		if (ScoreLevels >= PlayerPrice[PlayerIndex] && PlayerIndex > 0)
		{
			BuyCanvas.SetActive(true);
		}
		// AfterWatchVideo with reward kind 1 adds 100 currency and closes this panel.
		if (ScoreLevels < PlayerPrice[PlayerIndex] && PlayerIndex > 0) 
		{
			NotEnough.SetActive(true);
			BuyButton.SetActive(false);
		}
	}

	// Buying Process

	public void Buy_item() 
	{
		PlaySound();
		ScoreLevels = PlayerData.GetCurrency();
		// Relies on ItemShow's check: BuyCanvas, closed below, is opened only when currency covers
		// the price.
		PlayerData.DeductCurrency(PlayerPrice[PlayerIndex]);
		ScoreLevels = PlayerData.GetCurrency();
		// This 1 under the sprite's name is what Next, Prev and Update read as owned.
		PlayerPrefs.SetInt(PlayerShow[PlayerIndex].name, 1);
		PlayerPurchased = PlayerPrefs.GetInt(PlayerShow[PlayerIndex].name);
		BuyCanvas.SetActive(false);
		BuyButton.SetActive(false);
		PlayButton.SetActive(true);
		purchasedImg.SetActive(true);
		Score_Txt.text = " Free";
	}

    public void No_Buy() 
	{
		PlaySound();
		// Cancelling restores the buy button and price label for the current bike.
		BuyButton.SetActive(true);
		BuyCanvas.SetActive(false);
		Score_Txt.text = "$ " + PlayerPrice[PlayerIndex].ToString();
	}

	// Playing The level at current bike

	public void PlayLevel() 
	{
		// Stores the selected bike under PlayerIndex; an interstitial at placement 4 follows
		// unless no_ads was bought.
		PlayerPrefs.SetInt("PlayerIndex", PlayerIndex);
		if(ConsoliAds.Instance.IsInterstitialAvailable(4) && !DBManager.isPurchased("no_ads"))
			ConsoliAds.Instance.ShowInterstitial(4);
	} 
	// Ending

	// Back to Home Buttun

	public void HomeButton()
	{
		PlaySound();
		SceneManager.LoadScene("MainMenu");
		if(ConsoliAds.Instance.IsInterstitialAvailable(0) && !DBManager.isPurchased("no_ads"))
			ConsoliAds.Instance.ShowInterstitial(0);
	} 
	// Ending

	#region Description
	public void Description(float pow, int powText, float weight, int weightText, float grip, int gripText)
	{
		// smoothDeltaTime adds about 1 per second, so bars fill over roughly one second; at
		// fillratio 0.5, bike 0's power bar shows 0.1.
		fillratio += Time.smoothDeltaTime;
		
		power_br.fillAmount = Mathf.Lerp (0, pow, fillratio);
		weight_bar.fillAmount = Mathf.Lerp (0, weight, fillratio);
		grip_bar.fillAmount = Mathf.Lerp(0, grip, fillratio);
		nitro_bar.fillAmount = Mathf.Lerp(0, grip, fillratio);
	}
	
	public void reset_Disctriptions()
	{
		// Zeroing fillratio along with the bars makes the next bike's stats animate from empty.
		power_br.fillAmount =0;
		weight_bar.fillAmount = 0;
		grip_bar.fillAmount = 0;
		nitro_bar.fillAmount = 0;
		fillratio =0;
	}

	IEnumerator Specification_Cor(float _time)
	{
		yield return new WaitForSeconds(_time);
		
	}

	#endregion

	public void RemoveAds() {
		IAPManager.PurchaseProduct("no_ads");
	}

	public void UnlockAllBikes(){
		IAPManager.PurchaseProduct("unlockallbikes");
	}

	public void WatchVideo(int adType) {
		PlaySound();
		// The video is shown only if one is loaded, but the reward kind is recorded either way.
		if (ConsoliAds.Instance.IsRewardedVideoAvailable(3)) {
			ConsoliAds.Instance.ShowRewardedVideo(3);
		}
		ad = adType;
	}

	public void AfterWatchVideo() {
		PlaySound();
		// Counts each completed video in PlayerPrefs; reaching AdsToWatch exactly shows the
		// confirmation, and Update then unlocks all bikes.
		int adsWatched = PlayerPrefs.GetInt("AdsWatched");
		adsWatched +=1;
		adsWatched_txt.text = adsWatched.ToString();
		PlayerPrefs.SetInt("AdsWatched",adsWatched);
		if(PlayerPrefs.GetInt("AdsWatched")==AdsToWatch){
			UnlockConfirmation.SetActive(true);
		}
		// Other reward kinds only count the view.
		if(ad == 1)
		{
			PlayerData.AddCurrency(100);
			NotEnough.SetActive(false);
		}
		else if(ad == 3)
		{
			PlayerPrefs.SetInt("AutumnUnlock", 1);
			autumnBtn.interactable = true;
			autumnLock.gameObject.SetActive(false);
		}
		else if(ad == 4)
		{
			PlayerPrefs.SetInt("WinterUnlock", 1);
			winterBtn.interactable = true;
			winterLock.gameObject.SetActive(false);
		}
	}
}
