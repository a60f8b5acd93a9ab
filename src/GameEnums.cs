/// <summary>
/// Enumerations shared across the game: states, modes, tutorial steps and types, success
/// conditions, fail causes, swipe directions, tutorial pictures and scene sounds. Order matters
/// where a value is used as a number: GameSceneSound indexes its clip list with an EGameSceneSound
/// cast to int.
/// </summary>
public enum eGameState
{
	PressToStart,
	StartProduction,
	Input,
	BlockMoving,
	EnemyMoving,
	MissileFire,
	UseEnemySkill,
	FeverTimeProduction,
	FeverTime,
	CheckToFinalMissile,
	Success,
	Fail,
}

public enum eGameMode
{
	Normal,
	PracticeMode,
}

public enum eTutorialStep
{
	None,
	RightMove,
}

public enum eTutorialType
{
	Step1_2048,
	Step2_ComboNFever,
	Step3_LineMatch,
	Step4_DoIt,
	Step5_MoveDownNMissileCount,
	Finished,
}

public enum eSuccessCondition
{
	AllWaveClear,
	KillingAs,
}

public enum FailType
{
	MissileEmpty,
	LineOverDown,
}

public enum MoveDirection
{
	Left,
	Right,
	Up,
	Down,
}

public enum eImageTutorial
{
	IMAGE_2048,
	IMAGE_COMBO_FEVER,
	IMAGE_LINEMATCH,
	IMAGE_LONGTOUCH,
	IMAGE_MOVEDOWN,
	IMAGE_MISSILECOUNT,
}

public enum EGameSceneSound
{
	Button_OnClick,
	Popup_Open,
	Popup_Close,
	RewardVideo_GET,
	Charging,
	LineMatch,
	Intro_01,
	Intro_02,
	Intro_End,
}
