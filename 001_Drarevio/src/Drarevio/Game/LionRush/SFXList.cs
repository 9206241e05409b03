using System;
using UnityEngine;


namespace Drarevio.Game.LionRush {
	// This attribute applies only to SFXAmbientType. The other enums in this file are not marked
	// with it.
	[Serializable]
	#region [DOC] II. Audio Architechture Enum
	/**
	 * @brief %1. Audio Architecture enums%
	 * @DETAIL </p>All avaiable audio clip enums as listed under Section, Common,
	 * Power Up, Power Down, Ambient, Shoot Leena, Shoot Max, Fall Max, and Fall Leena.
	 * @DETAIL
	 */
	public enum SFXAmbientType {
		AmbientMagicForest,
		AmbientSnakella,
		AmbientTrollMines,
		AmbientSunTemple,
		AmbientFlying
	}

	public enum SFXCommon {
		Captured,
		Collision,
		Despawn,
		OrbCollect,
		QuestAchievement,
		Slide,
		WingFlap,
		WitchLaugh,
		Jump,
		Swipe,
		CapturedCasting,
		Somersault,
		Wind,
		WindIntro
	}

	public enum SFXPowerUp {
		DoubleOrb,
		Magnet,
		Shield,
		Speed
	}

	/// <summary>
	/// Has the same members in the same order as SFXPowerUp, so matching names share values.
	/// </summary>
	public enum SFXPowerDown {
		DoubleOrb,
		Magnet,
		Shield,
		Speed
	}

	public enum SFXFall {
		FallMax,
		FallLeena
	}

	public enum SFXShoot {
		ShootMax,
		ShootLeena
	}

	public enum SFXFrontEnd {
		/// <summary>
		/// Swipe also exists in SFXCommon, where its value is 9 instead of 0.
		/// </summary>
		Swipe,
		SpinningWheel,
		StoneSlide,
		WinBonus,
		ScoreCount
	}
	#endregion
}
