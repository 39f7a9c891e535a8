/*
 * Sets the orthographic size so the camera always shows 30 world units across, whatever the aspect
 * ratio.
 */
using UnityEngine;

public class CameraResizeScript : MonoBehaviour
{
	public CameraResizeScript()
	{
	}
	
	public void Start()
	{
		Camera _camera = gameObject.GetComponent<Camera>();
		float aspectration = (float)Screen.width/(float)Screen.height;
		_camera.orthographicSize = 30f/(aspectration*2f);
	}
}
