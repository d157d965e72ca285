/// <summary>
/// Declares four separate enums; members number from zero in order, so reordering them changes
/// their values.
/// </summary>
public enum EGameType {
	CLASSIC,
	SPEEDRUN,
	OFFICIAL,
	CUSTOM,
	TUTORIAL,
	NONE
}

public enum EOnlineType {
	GT_Offline,
	GT_Online
}

public enum ETabActionType {
	OpenScreen,
	OpenOverlay,
	OpenTab,
	CallFunction
}

public enum MetaKeyType {
	PrivateEmail,
	PublicEmail,
	EventStats
}
