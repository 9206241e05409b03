/// <summary>
/// Shared game enums: attack kinds, spawnable object categories, platform slopes, lane locations
/// and slot offsets, mission tiers, section selection modes, screen states, power-ups and social
/// achievements.
/// </summary>
public enum AttackType { None, Fixed, Projectile }

public enum ObjectType { 
	Platform,
	Scene,
	Obstacle,
	PowerUp,
	Coin,
	/// <summary>
	/// Last follows the real object types, so its value, 5, equals their count.
	/// </summary>
	Last 
}

public enum PlatformSlope {
	None,
	Up,
	Down
}

public enum ObjectLocation {
	Center,
	Left,
	Right,
	Last
}

public enum MissionType {
	NoviceRunner,
	CompetentRunner,
	ExpertRunner,
	RunnerComplete,
	NoviceCoinCollector,
	CompetentCoinCollector,
	ExpertCoinCollector,
	CoinCollectorComplete,
	NovicePlayCount,
	CompetentPlayCount,
	ExpertPlayCount,
	PlayCountComplete,
	None,
}

public enum SectionSelectionType { ProbabilityRandom, ProbabilityLoop, Linear, None }

/// <summary>
/// Section game screen states.
/// </summary>
public enum GUIState {
	MainMenu,
	InGame,
	EndGame,
	Store,
	Stats,
	Pause,
	Tutorial,
	Missions,
	Inactive
}

/// <summary>
/// Possible power up types.
/// </summary>
public enum PowerUpTypes { DoubleCoin, CoinMagnet, Invincibility, SpeedIncrease, None }

public enum SlotPosition {
	/// <summary>
	/// Left and Right are -1 and +1, so a cast slot gives a signed offset from Center.
	/// </summary>
	Left = -1,
	Center = 0,
	Right = 1
}

public enum SocialAchievementID {
	ExpertRunner,
	ExpertCoinCollector,
	ExpertPlayer
}
