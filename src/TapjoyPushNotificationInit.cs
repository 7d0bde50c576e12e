/*
 * Connects the Tapjoy SDK on Android and asks for the currency balance every second while the app
 * is not paused. The last balance seen is kept in PlayerPrefs. When a reported balance is higher,
 * the difference is raised through onShowReward. Init runs on the first Start in the process and
 * again on every resume, and each time it replaces the callback listener.
 */
using UnityEngine;

public class TapjoyPushNotificationInit : MonoBehaviour {
	public string SDKKey = string.Empty;
	public string GCMSenderID = string.Empty;
	public TapjoyPushBalanceEvent onShowReward;

	/// <summary>
	/// A missing key is stored as 0, so the first positive balance counts in full as a reward.
	/// </summary>
	private int currencyBalance
	{
		get {
			if(!PlayerPrefs.HasKey("TapjoyCurrencyBalance"))
			{
				PlayerPrefs.SetInt("TapjoyCurrencyBalance", 0);
			}
			return PlayerPrefs.GetInt("TapjoyCurrencyBalance");
		}
		set {
			PlayerPrefs.SetInt("TapjoyCurrencyBalance", value);
		}
	}

	/// <summary>
	/// Static, so later instances skip Init in Start; they have no listener, and their polling does
	/// nothing until a resume calls Init.
	/// </summary>
	private static bool isInited = false;
	private bool isConnected = false;
	private bool isPaused = false;
	private TJGetCurrencyBalanceListener currencyBalanceListener;
	/// <summary>
	/// The first poll comes one second after start.
	/// </summary>
	private float t = REFRESH_INTERVAL;
	private const float REFRESH_INTERVAL = 1f;

	void Start () 
	{
		if(!isInited)
			Init();
	}


	private void Init()
	{
		isInited = true;
		
		using (AndroidJavaClass cls = new AndroidJavaClass("com.tapjoy.Tapjoy"))	
		{
			cls.CallStatic("setGcmSender", GCMSenderID);
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					isConnected = cls.CallStatic<bool>("connect", context, SDKKey);
				}
			}
		}

		
		// Unlinking the old listener makes any late callback from it do nothing.
		if(currencyBalanceListener != null)
		{
			currencyBalanceListener.tapjoyPushNotificationInit = null;			
			currencyBalanceListener = null;			
		}

		currencyBalanceListener = new TJGetCurrencyBalanceListener();
		currencyBalanceListener.tapjoyPushNotificationInit = this;

		GetCurrencyBalance();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		isPaused = pauseStatus;
		if(!isPaused)
			Init();
	}

	public void onGetCurrencyBalanceResponse(string currencyName, int currencyValue)
	{
		// Example: stored 20, reported 35 gives a reward of 15 and stores 35. Equal or lower
		// values are ignored and the stored value is kept.
		if(currencyValue > currencyBalance)
		{
			int reward = currencyValue - currencyBalance;
			currencyBalance = currencyValue;
			if(onShowReward != null)
				onShowReward.Invoke(reward);
		}
	}

	public void onGetCurrencyBalanceResponseFailure(string message)
	{
	}
	
	public void GetCurrencyBalance() {
		if(currencyBalanceListener != null)
		{
			using (AndroidJavaClass cls = new AndroidJavaClass("com.tapjoy.Tapjoy"))	
			{
				cls.CallStatic("getCurrencyBalance", currencyBalanceListener);
			}
		}
	}
	

	void Update()
	{
		t -= Time.deltaTime;
		if(t <= 0)
		{
			// The timer restarts even while paused, so polling resumes within a second of
			// unpausing.
			if(!isPaused)
				GetCurrencyBalance();
			t = REFRESH_INTERVAL;
		}
	}
}
