/*
 * Awake records each button's starting position. ResizeGUI scales the x position by the screen
 * aspect divided by the w/h design aspect. Example: a 4:3 design on a 16:9 screen gives a factor
 * of 1.778 / 1.333 ≈ 1.333, so x = 3 becomes 4.
 */
using UnityEngine;

public class Resizer : MonoBehaviour {
	public GameObject[] btn;
	private Vector3[] vbtn;
	public float w =4, h=3;
	private float k=1;
	float cw,ch,ck;

	public void ResizeGUI()
	{
		k = w/h;
		cw = Screen.width;
		ch = Screen.height; 
		ck = cw/ch;

		for (int i=0; i < btn.Length; i++){
			// Scaling always starts from the recorded positions, so repeated calls, for example
			// from the U key, do not compound.
			btn[i].transform.position = new Vector3(vbtn[i].x*ck/k,vbtn[i].y,vbtn[i].z);
		}
	}

	public void Awake()
	{
		vbtn = new Vector3[btn.Length];
		for (int i=0; i < btn.Length; i++) 
			vbtn[i] = btn[i].transform.position;
		ResizeGUI();
	}

	public void Update()
	{
		if(Input.GetKeyDown(KeyCode.U))
			ResizeGUI();
	}
}
