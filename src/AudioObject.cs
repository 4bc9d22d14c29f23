/*
 * Serializable audio entry pairing an AudioKey with an AudioSource; Initialize copies the source's
 * volume into Volume, the base that option volumes later scale.
 */
using System;
using UnityEngine;

namespace MelsaVo
{
	[Serializable]
	public class AudioObject
	{
		[SerializeField] private AudioKey key;
		[SerializeField] private AudioSource source;
		[SerializeField] private float volume;

		public AudioKey Key { get => key; set => key = value; }
		public AudioSource Source { get => source; set => source = value; }
		public float Volume { get => volume; set => volume = value; }

		public void Initialize()
		{
			Volume = Source.volume;
		}
	}
}
