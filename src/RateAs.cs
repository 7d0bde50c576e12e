/*
 * Runs a five-star rating panel. RateAsButton(n) lights the first n stars. A rating below 4 opens
 * a mail draft to an address chosen from the normalised company name; 4 or more opens the app's
 * store page. OnDisable turns every star off again.
 */
using UnityEngine;

public class RateAs : MonoBehaviour {
	public GameObject[] starsOn;
	public GameObject[] starsOff;
	
	private string email = "contact08@mail.example";

	void OnDisable()
	{
		// Both star arrays need at least five elements.
		for (int i=0; i<5; i++) {
			starsOn[i].SetActive(false);
			starsOff[i].SetActive(true);
		}
	}
	
	void Awake () {
		email = GetEmail();
	}

	private string GetEmail()
	{
		string ret = string.Empty;
		ret = Application.companyName;
		// Spaces are removed and the name is lowercased, so names that differ only in case or
		// spacing pick the same address.
		ret = ret.Replace (" ", string.Empty).ToLower().Trim ();
		switch (ret) {
		case "dorsatix":
			ret = "contact01@mail.example";
			break;
		case "talnedex":
			ret = "contact02@mail.example";
			break;
		case "talnelor":
			ret = "contact03@mail.example";
			break;
		case "dalbevex":
			ret = "contact04@mail.example";
			break;
		case "fensazo":
			ret = "contact05@mail.example";
			break;
		case "zendevex":
			ret = "contact06@mail.example";
			break;
		case "briberio":
			ret = "contact07@mail.example";
			break;
		case "lanridor":
			ret = "contact08@mail.example";
			break;
		case "norrotec":
			ret = "contact09@mail.example";
			break;
		case "fenvivo":
			ret = "contact10@mail.example";
			break;
		case "valdatix":
			ret = "contact11@mail.example";
			break;
		case "galnonor":
			ret = "contact12@mail.example";
			break;
		case "torsavia":
			ret = "contact13@mail.example";
			break;
		case "branotor":
			ret = "contact14@mail.example";
			break;
		case "ixsaro":
			ret = "contact15@mail.example";
			break;
		case "melleto":
			ret = "contact16@mail.example";
			break;
		case "calrolor":
			ret = "contact17@mail.example";
			break;
		// An unknown company name gives an empty address, so the mail draft has no recipient.
		default:
			ret = string.Empty;
			break;
		}
		Debug.Log (Application.companyName + " Email: " + ret);
		return ret;
	}

	public void RateAsButton (int n){
		// Example: n = 3 lights stars 0 to 2, turns 3 and 4 off, and opens the mail draft because
		// 3 < 4.
		for (int i=0; i<n; i++) {
			starsOn[i].SetActive(true);
			starsOff[i].SetActive(false);
		}
		for (int i=n; i<5; i++) {
			starsOn[i].SetActive(false);
			starsOff[i].SetActive(true);
		}
		// When the company name equals the one checked here, a different store page opens whatever
		// the rating.
		if(Application.companyName != "ValnoNix" && Application.companyName != "ValnoNix"){
			if(n<4){
				Application.OpenURL("mailto:" + GetEmail() + "?subject="+ Application.productName +"&body=I rate this game at " +n);
			} else {
				// The store page is found by the app's bundle identifier.
				Application.OpenURL("market://details?id="+Application.bundleIdentifier);
			}
		} else {
			Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p="+Application.bundleIdentifier);
		}
	}
}
