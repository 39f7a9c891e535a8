/*
 * Named set of clips, edited in the inspector, plus the sources AudioManager has playing from it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class AudioPackage {
	public string Name;
	public AudioClip[] Clips;

	public List<AudioSource> OccupyingSources;
}
