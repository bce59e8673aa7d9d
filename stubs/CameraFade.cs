// Stand-in for CameraFade, an outside script this project uses and does not ship: from StartFade
// on, an overlay of the colour goes from clear to opaque over the given seconds.
using UnityEngine;

public class CameraFade : MonoBehaviour {
	private Color color;
	private float duration;
	private float start = -1;
	private Texture blank = new Texture();

	public void StartFade (Color fadeColor, float seconds) {
		color = fadeColor;
		duration = seconds;
		start = Time.timeSinceLevelLoad;
	}

	void OnGUI () {
		if (start < 0)
			return;
		GUI.color = new Color(color.r, color.g, color.b, System.Math.Min(1, (Time.timeSinceLevelLoad - start) / duration));
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blank);
	}
}
