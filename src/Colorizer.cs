/*
 * Sets the red, green and blue channels of a colour from callers such as sliders. It applies the
 * colour to the object's material and shows the channels as whole numbers from 0 to 255.
 */
using UnityEngine;
using UnityEngine.UI;

public class Colorizer : MonoBehaviour {
	private MeshRenderer meshRenderer;
	public Text displayRGB;
	public Text displayHSV;
	public Text displayHex;
	public Color tempCol = Color.white;


	// Use this for initialization
	void Start () {
		meshRenderer = GetComponent<MeshRenderer>();
	}

	public void Set_R(float v) {
		tempCol.r = v;
		SetTempCol();
	}

	public void Set_G(float v) {
		tempCol.g = v; 
		SetTempCol();
	}

	public void Set_B(float v) {
		tempCol.b = v;
		SetTempCol();
	}

	void SetTempCol() {
		GetComponent<MeshRenderer>().material.color = tempCol;

		// Channels run from 0 to 1, and truncation maps 0.5 to 127 and 1 to 255.
		int displayR = (int)(tempCol.r * 255f);
		int displayG = (int)(tempCol.g * 255f);
		int displayB = (int)(tempCol.b * 255f);

		displayRGB.text = " R: " + displayR +  " G: " + displayG + " B: " + displayB;
	}
}
