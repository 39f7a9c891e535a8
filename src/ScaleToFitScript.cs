using UnityEngine;

public class ScaleToFitScript : MonoBehaviour {
	public void Awake()
	{
		Recalculate();
	}
	// Use this for initialization
	public void Start () {
		Recalculate();
	}

	//for fixing the resolution problem
	public void Recalculate()
	{
		// Sets Y scale from the aspect ratio; at 16:9 (ratio 1.78) it is about 0.84.
		float ratio = (float)Screen.width/(float)Screen.height;
		Vector3 scale = gameObject.transform.localScale;
		scale.y = 30.0f/(ratio*2f)/10f;
		gameObject.transform.localScale = scale;	
	}
}
