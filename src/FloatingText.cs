/*
 * Shows text that rises at speed units per second and destroys itself lifetime seconds after
 * Start. text must be set before Start, which copies it into the child Text once. isRed recolours
 * the text as soon as it is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
	public string text;
	public float speed;
	public float lifetime;

	/// <summary>
	/// Write-only: red for true, green for false.
	/// </summary>
	public bool isRed { set {
			if (value)
				GetComponentInChildren<Text>().color = Color.red;
			else
				GetComponentInChildren<Text>().color = Color.green;
		} }

	private float deathTime = 0;
	// Use this for initialization
	void Start () {
		deathTime = Time.time + lifetime;
		GetComponentInChildren<Text>().text = text;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += Vector3.up * speed * Time.deltaTime;
		if(deathTime <= Time.time)
			Destroy(this.gameObject);
	}
}
