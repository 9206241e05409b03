/*
 * Holds clip lists assigned in the inspector and, on Awake, files each under the simple name of an
 * audio enum type, so clips can be fetched by type name and integer value. Lookups catch any
 * exception, log its message and return null instead of throwing.
 */
using UnityEngine;
using System;
using Drarevio.Debug;
using System.Collections.Generic;

namespace Drarevio.Game.LionRush
{
	public class AudioClipPool : MonoBehaviour {

		public List<AudioClip> BGMList = null;
		public List<AudioClip> SFXPowerUp = null;
		public List<AudioClip> SFXPowerDown = null;
		public List<AudioClip> SFXFall = null;
		public List<AudioClip> SFXShoot = null;
		public List<AudioClip> SFXAmbient = null;
		public List<AudioClip> SFXCommon = null;
		public List<AudioClip> SFXFrontEnd = null;

		public Dictionary<string,List<AudioClip>> AudioPool
		{
			get;
			private set;
		}

		/// <summary>
		/// Keys are Type.Name without a namespace, so callers pass e.g. "BGMType"; the clip at
		/// index n of a list serves the enum value whose number is n.
		/// </summary>
		void Awake() {
			this.AudioPool = new Dictionary<string, List<AudioClip>>();
			this.AudioPool.Add(typeof(BGMType).Name, this.BGMList);
			this.AudioPool.Add(typeof(SFXAmbientType).Name, this.SFXAmbient);
			this.AudioPool.Add(typeof(SFXCommon).Name, this.SFXCommon);
			this.AudioPool.Add(typeof(SFXFall).Name, this.SFXFall);
			this.AudioPool.Add(typeof(SFXPowerUp).Name, this.SFXPowerUp);
			this.AudioPool.Add(typeof(SFXPowerDown).Name, this.SFXPowerDown);
			this.AudioPool.Add(typeof(SFXShoot).Name, this.SFXShoot);
			this.AudioPool.Add(typeof(SFXFrontEnd).Name, this.SFXFrontEnd);
		}

		[Obsolete("use GetAudioClip(Type audioType, int index) instead")]
		public AudioClip GetAudioClip<AudioType>(AudioType audioType) where AudioType : IComparable, IConvertible {
			AudioClip clip = null;
			try
			{
				// The enum value's number is the list index, so value 2 selects the third clip; a
				// type name not in the pool returns null without logging.
				int index = Convert.ToInt32(audioType);
				string audioTypeName =typeof(AudioType).Name;
				if(this.AudioPool.ContainsKey(audioTypeName)) {
					clip = this.AudioPool[audioTypeName][index];
				}
			}
			catch (Exception e)
			{
				DrarevioDebug.LogError(e.Message);
			}
			return clip;
		}

		public AudioClip GetAudioClip(string audioTypeName, int audioTypeValue) {
			AudioClip clip = null;
			try
			{
				// A missing key, an out-of-range index, a null list or a call before Awake all
				// land in the catch and return null.
				clip = this.AudioPool[audioTypeName][audioTypeValue];
			}
			catch (Exception e)
			{
				DrarevioDebug.LogError(e.Message);
			}
			return clip;
		}

	}
}
