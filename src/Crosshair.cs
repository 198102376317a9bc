/*
 * Draws the crosshair texture centred on screen, offset by half its width and height.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour {
	public  Texture2D crossTex2d;
	
	public void OnGUI () {
		
		float xMin =Screen.width / 2 - (crossTex2d.width / 2);
		float yMin =Screen.height / 2 - (crossTex2d.height / 2);
		GUI.DrawTexture (new Rect (xMin, yMin, crossTex2d.width, crossTex2d.height), crossTex2d);
	}
}
