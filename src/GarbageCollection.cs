using UnityEngine;

/// <summary>
/// Holds a frame frequency setting; its Update does nothing.
/// </summary>
class GarbageCollection : MonoBehaviour
{
	public int frameFreq = 30;

	// Update is called once per frame
	void Update()
	{
	}
}
