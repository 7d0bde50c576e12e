/*
 * Declares a component whose Awake has an empty body.
 */
using UnityEngine;

public class GameCenterInit : MonoBehaviour {
	void Awake () {
	}
}
