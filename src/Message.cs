/*
 * Declares public static string fields that name events by owner and event, covering game flow,
 * blocks, enemies, missiles, input, ads, popups, the tutorial and language change. Each value is a
 * plain string, so any code that matches on one compares the value, not the field name.
 */
using UnityEngine;

public class Message
{
	/// <summary>
	/// Values mostly repeat the field name, but GameManager_SetBonusAttackCnt holds
	/// "GameManager_BonusAttackAdd" and EnemyManager_Enemy_GoToTomb holds
	/// "EnemyManager_Enemy_GoTomb", so text that is searched for or logged must use those values.
	/// The fields are static but neither const nor readonly, so any code may reassign one at run
	/// time, and every later reader then sees the new value.
	/// </summary>
	public static string
		AdsManager_Ads_WatchFinished = "AdsManager_Ads_WatchFinished",
		AdsManager_Ads_RequestFinished = "AdsManager_Ads_RequestFinished",
		NativeAdObject_Button_Clicked = "NativeAdObject_Button_Clicked",

		TileManager_Init = "TileManager_Init",
		TileManager_BlockCantMove = "TileManager_BlockCantMove",

		GameManager_NextWave = "GameManager_NextWave",
		GameManager_NextTurn = "GameManager_NextTurn",
		GameManager_GameClear = "GameManager_GameClear",
		GameManager_LineOverProduction = "GameManager_LineOverProduction",
		GameManager_GameOver = "GameManager_GameOver",

		GameManager_GameStart = "GameManager_GameStart",
		GameManager_GameReset = "GameManager_GameReset",
		GameManager_GameInit = "GameManager_GameInit",
		GameManager_SetAttackCount = "GameManager_SetAttackCount",
		GameManager_NextMoveIsGameOver = "GameManager_NextMoveIsGameOver",
		GameManager_ChangeState = "GameManager_ChangeState",
		GameManager_PressToStart = "GameManager_PressToStart",
		GameManager_SetBonusAttackCnt = "GameManager_BonusAttackAdd",
		GameManager_ComingSoon = "GameManager_ComingSoon",

		BlockManager_BlockMoveStart = "BlockManager_BlockMoveStart",
		BlockManager_AllBlockMoveEnded = "BlockManager_AllBlockMoveEnded",
		BlockManager_MissileFire_Start = "BlockManager_MissileFire_Start",
		BlockManager_MissileFire_End = "BlockManager_MissileFire_End",

		EnemyManager_NextWaveMovingEnd = "EnemyManager_NextWaveMovingEnd",
		EnemyManager_EnemyAttack_Start = "EnemyManager_EnemyAttack_Start",
		EnemyManager_EnemyAttack_End = "EnemyManager_EnemyAttack_End",
        EnemyManager_Enemy_GoToTomb = "EnemyManager_Enemy_GoTomb",

		Block_Disable = "Block_Disable",

		Input_Drag = "Input_Drag",
		AttackButton_OnClick = "AttackButton_OnClick",
		Input_PressStart = "Input_PressStart",
		Input_PressEnd = "Input_PressEnd",

		MissileManager_AllMissileEnded = "MissileManager_AllMissileEnded",

		ComboManager_AddCombo = "ComboManager_AddCombo",

		EnemySkill_End = "EnemySkill_End",

		Enemy_Dead = "Enemy_Dead",
		Enemy_Hit = "Enemy_Hit",

		MissileObject_Disable = "MissileObject_Disable",
		MissileObject_Fire = "MissileObject_Fire",
        
		FeverTime_On = "FeverTime_On",
		FeverTime_Off = "FeverTime_Off",

		AdsPopup_YesButton_OnClicked = "AdsPopup_YesButton_OnClicked",
		AdsPopup_NoButton_OnClicked = "AdsPopup_NoButton_OnClicked",
        
		Popup_Open = "Popup_Open",
		Popup_Close = "Popup_Close",

		AdsReward_GET = "AdsReward_GET",
		MissileCount_AlphaAppear_Finished = "MissileCount_AlphaAppear_Finished",
        
		On_Puase = "On_Puase",
		Tutorial_End = "Tutorial_End",

		Language_Change = "Language_Change";

}
