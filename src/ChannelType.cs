/// <summary>
/// Audio channel slots for background, music, effects, environment, dialogue and UI.
/// </summary>
public enum ChannelType 
{ 
	DEFAULT,
	BACKGROUND,
	MUSICPLAYER,
	EFFECTS1,
	EFFECTS2,
	EFFECTS3,
	ENVIRONMENT_1,
	ENVIRONMENT_2,
	ENVIRONMENT_BG,
	ENVIRONMENT_SUPERSHOT,
	DIALOUGUE,
	UI,
}
