/*
 * Singleton holding the red alert sound as a public field.
 */
using UnityEngine;

namespace Planetbase
{
	public class SoundList : Singleton<SoundList>
	{
		// Blank placeholder clip.
		public AudioClip RedAlert = new AudioClip();
	}
}
