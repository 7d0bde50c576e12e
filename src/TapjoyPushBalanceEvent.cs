/*
 * A serializable int event, so it can be set up in the Inspector; TapjoyPushNotificationInit
 * raises it with the reward amount.
 */
using UnityEngine;

[System.Serializable]
public class TapjoyPushBalanceEvent: UnityEngine.Events.UnityEvent<int> {}
