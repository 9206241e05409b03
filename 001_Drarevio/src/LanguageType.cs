using System.ComponentModel;

/// <summary>
/// Languages of the game. Each value is the Id of the GameData.LionRush.Language record with the
/// same Name, and the Descriptor's primary key is the localization key of the language's own name.
/// </summary>
public enum LanguageType
{
	/// <summary>
	/// No language chosen yet. NoLanguage and Unknown are the same value, so a stored "None" reads
	/// back as NoLanguage and device-language detection runs.
	/// </summary>
	None = 0,
	NoLanguage = None,
	Unknown = None,
	[Descriptor("language_english")]
	English = 1,
	[Descriptor("language_hebrew")]
	Hebrew = 2,
	[Descriptor("language_spanish")]
	Spanish = 3,
	[Descriptor("language_portuguese")]
	Portuguese = 4,
	[Descriptor("language_french")]
	French = 5,
	[Descriptor("language_turkish")]
	Turkish = 6,
	[Descriptor("language_indonesian")]
	Indonesian = 7,
	[Descriptor("language_greek")]
	Greek = 8,
	[Descriptor("language_italian")]
	Italian = 9
}
