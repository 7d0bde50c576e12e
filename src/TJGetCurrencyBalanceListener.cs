/*
 * A Java proxy for the Tapjoy currency balance listener interface. It passes the success and
 * failure callbacks on to the linked TapjoyPushNotificationInit. It drops them once that link has
 * been cleared.
 */
using UnityEngine;

public class TJGetCurrencyBalanceListener : AndroidJavaProxy
{
	public TapjoyPushNotificationInit tapjoyPushNotificationInit;
	/// <summary>
	/// The Java interface name given here decides which callbacks the proxy receives.
	/// </summary>
	public TJGetCurrencyBalanceListener() : base("com.tapjoy.TJGetCurrencyBalanceListener") {}
	
	public void onGetCurrencyBalanceResponse(string currencyName, int currencyValue)
	{
		if(tapjoyPushNotificationInit != null)
			tapjoyPushNotificationInit.onGetCurrencyBalanceResponse(currencyName, currencyValue);
	}
	
	public void onGetCurrencyBalanceResponseFailure(string message)
	{
		if(tapjoyPushNotificationInit != null)
			tapjoyPushNotificationInit.onGetCurrencyBalanceResponseFailure(message);
	}
}
