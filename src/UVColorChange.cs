/*
 * Cycles an Image's color around a hue loop, changing one channel per frame by time × deltaTime
 * between min and max. The order is green up, red down, blue up, green down, red up, blue down.
 * The cycle starts at pure red at max.
 */
using UnityEngine;
using UnityEngine.UI;

public class UVColorChange : MonoBehaviour {

	public float min;
	public float max = 0.2f;
	public float time = 0.5f;
	float r,g,b;
	Image _Image;

	// Use this for initialization
	void Start () {

		r = max;
		g = min;
		b = min;
		_Image = GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {

		// The first matching branch wins, so the order of these tests sets the cycle. With min 0,
		// max 0.2 and time 0.5, each leg takes about 0.4 seconds.
		if(b <= min && g <= max){
			g += time * Time.deltaTime;
		}
		else if(g >= max && r >= min){
			r -= time * Time.deltaTime;
		}
		else if(r <= min && b <= max){
			b += time * Time.deltaTime;
		}
		else if(b >= max && g >= min){
			g -= time * Time.deltaTime;
		}
		else if(g <= min && r <= max){
			r += time * Time.deltaTime;
		}
		else if(r >= max && b >= min){
			b -= time * Time.deltaTime;
		}

		_Image.color = new Color(r,g,b);
	}
}
