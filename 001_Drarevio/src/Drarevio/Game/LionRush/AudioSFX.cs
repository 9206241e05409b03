/*
 * Enums for the level sections and platform pieces; Count trails the four sections, so its value
 * is 4.
 */
using System;
using UnityEngine;

namespace Drarevio.Game.LionRush
{
    [Serializable]
	#region [DOC] II. Audio Architechture Enum
    public enum Sections
    {
        MagicForest,
        Snakella,
        TrollMines,
        SunTemple,
        Count
    }

    public enum PlatformType
    {
        PlatformLong,
        PlatformJump,
        PlatformEnd
    }
    #endregion
}
