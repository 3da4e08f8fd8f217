/*
 * Plays looping clips and stops them by id; playLoop hands out ids from a rising counter, and
 * fadeSound stops and forgets a sound, ignoring unknown ids.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Planetbase
{
	public class AudioPlayer : Singleton<AudioPlayer>
	{
		private Dictionary<int, AudioSource> mSounds = new Dictionary<int, AudioSource>();
		private int mNextSoundId = 0;

		public int playLoop( AudioClip clip )
		{
			AudioSource source = new AudioSource();
			source.clip = clip;
			source.loop = true;
			source.Play();
			mSounds[mNextSoundId] = source;
			return mNextSoundId++;
		}

		public void fadeSound( int soundId )
		{
			AudioSource source;
			if ( mSounds.TryGetValue( soundId, out source ) )
			{
				source.Stop();
				mSounds.Remove( soundId );
			}
		}
	}
}
