/*
 * A ScriptableObject asset that holds a list of game audio clips and is reached through a lazily
 * loaded static accessor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorneVex
{
	[System.Serializable]
	public class SoundHandler : ScriptableObject
	{
		//For GameSounds
		public static SoundHandler soundHandlerInstance;
		public SoundsEnum gameSoundsEnum;
		public List<AudioClip> gameSoundsList = new List<AudioClip>();


		public static SoundHandler Instance
		{
			get
			{
				// On first access this loads the asset named SoundHandler from a Resources folder
				// and returns null if the asset is missing or has another type.
				if (soundHandlerInstance == null)
				{
					soundHandlerInstance = Resources.Load("SoundHandler") as SoundHandler;
				}
				return soundHandlerInstance;
			}
		}
	}
}
