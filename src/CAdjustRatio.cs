/*
 * Maps all GUI drawing onto a fixed 1280×800 layout and redraws this object's GUITexture inside
 * it.
 */
using UnityEngine;

public class CAdjustRatio : MonoBehaviour {
	void OnGUI () {
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1.0f * Screen.width / 1280, 1.0f * Screen.height / 800, 1.0f));
		// The inset's y counts up from the bottom, so 800 minus its top edge gives the GUI y,
		// which counts down from the top.
		if (guiTexture != null)
			GUI.DrawTexture(new Rect (guiTexture.pixelInset.x, 800f - (guiTexture.pixelInset.y + guiTexture.pixelInset.height), guiTexture.pixelInset.width, guiTexture.pixelInset.height), guiTexture.texture);
	}
	
	// unused
	void Update () {}
}
