/*
 * Cycles the ambient light through seven colors and leapfrogs two zones ahead of the avatar. Each
 * frame blends from the current color toward the next. Every 1000 units of avatar x, the zone left
 * behind is moved 999 units past the other.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WorldManager : MonoBehaviour {

	public Transform zone1;
	public Transform zone2;
	public Transform avatar;

	private Color rouge = new Color(1, 0, 0, 0);
	private Color orange = new Color(1, 0.64f, 0, 0);
	private Color jaune = new Color(1, 1, 0, 0);
	private Color vert = new Color(0, 1, 0, 0);
	private Color bleu = new Color(0, 0, 1, 0);
	private Color indigo = new Color(0.18f, 0, 0.49f, 0);
	private Color violet = new Color(0.40f, 0.04f, 0.6f, 0);

	private Array colorArray;

	private int nextColor = 1;
	private int currentColor;
	private float tempo;


	private int iteration = 1;

	public WorldManager () {
		colorArray = new Array(new object[]{rouge, orange, jaune, vert, bleu, indigo, violet});
	}

	public virtual void Update () {

		Debug.Log("current color"+ colorArray[currentColor]);
		Debug.Log("next color"+ colorArray[nextColor]);

		tempo += 0.1f;
		RenderSettings.ambientLight = Color.Lerp((Color)colorArray[currentColor],(Color)colorArray[nextColor], tempo);
		
		// Lerp clamps its factor at 1, so after about ten frames of tempo += 0.1 the light equals
		// the next color exactly. The index then advances, wrapping after the seventh color, and
		// the blend restarts.
		if(RenderSettings.ambientLight.Equals(colorArray[nextColor])){
			currentColor = nextColor;
			nextColor++;
			if(nextColor >= colorArray.length){
				nextColor = 0;
			}
			tempo = 0;
		}
		
		// Fires once x ≥ 1000 × iteration. At x = 1000 with iteration 1, zone1 jumps to zone2.x +
		// 999, and the next move waits until x = 2000.
		if((avatar.position.x / iteration) >= 1000){
			Debug.Log("moving the world");
			// on doit toujours déplacer la zone derriere
			if((iteration % 2) == 0 ){
				//on est zone 1
				Vector3 position2 = zone2.position;
				position2.x = zone1.position.x + 999;
				zone2.position = position2;
			}else{
				//on est zone 2
				Vector3 position1 = zone1.position;
				position1.x = zone2.position.x + 999;
				zone1.position = position1;
			}
			iteration++;
		}
	}
}
