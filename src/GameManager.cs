/*
 * Runs one stage of the puzzle-versus-enemies game as a state machine fed by notifications.
 * GameInit picks stage data and the mode, StartProduction moves PressToStart to StartProduction,
 * and GameStart writes Input. From then on, handlers for block, missile and enemy notifications
 * move curState through TryChangeState, which allows only the pairs stored by SetStateCondition,
 * while direct CurrentState writes skip that table. NextTurn counts turns down to an enemy attack,
 * each missile fire spends regular missiles and then bonus missiles, and dead enemies trigger the
 * clear check. GameReStart runs GameReset and then GameInit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml.Serialization;
	
public class GameManager : SceneSingleton<GameManager>
{
	private bool finishedFirstMove = false;

	[Header("- for Start Production"), SerializeField] UnityEngine.Camera gameCamera = null;
	[SerializeField] UISprite pressToStartSprite = null;
	[SerializeField] UILabel stageLabel = null;
	[SerializeField] GameObject go2048Parent = null;

	[SerializeField] StartProduction startProduction = null;
	
	[SerializeField] PressToStart pressToStart = null;
	[SerializeField] UI_PracticeModeButton practiceButton = null;


	[Header("- InGame Information")]
	public StageData stageData;
	public RawStageData rawStageData;
	/// <summary>
	/// Recomputed by CheckNextMoveIsGameOver and exposed read-only through NextTurnIsGameOver.
	/// </summary>
	[Space(5)] bool isNextTurnGameOver = false;

	/// <summary>
	/// TryChangeState uses this as its from-state key. Listeners learn of changes only through
	/// writes to CurrentState.
	/// </summary>
	[SerializeField] eGameState curState = eGameState.PressToStart;

	eGameMode curMode = eGameMode.Normal;

	public eTutorialStep curTutorialStep = eTutorialStep.None;

	/// <summary>
	/// Reads regular plus bonus missiles but writes only attackCount. For example, attackCount 3
	/// with bonus 2 reads as 5, and setting 4 leaves bonus at 2, so the getter then returns 6.
	/// </summary>
	public int Attack_Count {
		get {
			return attackCount + bonusAttackCount;
		}
		set {
			attackCount = value;
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.GameManager_SetAttackCount);
		}
	}
	[SerializeField] int attackCount = 0;

	/// <summary>
	/// Every write sends GameManager_ChangeState, even when the state is unchanged, and no
	/// transition check is made, unlike TryChangeState.
	/// </summary>
	public eGameState CurrentState {
		get {
			return curState;
		}
		set {
			curState = value;
			SceneSingleton<NotificationCenter>.Instance.SendNotification(Message.GameManager_ChangeState);
		}
	}

	/// <summary>
	/// GameReset zeroes bonusAttackCount through the field, so no GameManager_SetBonusAttackCnt is
	/// sent on reset.
	/// </summary>
	public int Bonus_Attack {
		get {
			return bonusAttackCount;
		}
		set {
			bonusAttackCount = value;
			SceneSingleton<NotificationCenter>.Instance.SendNotification(Message.GameManager_SetBonusAttackCnt);
		}
	}
	int bonusAttackCount = 0;

	/// <summary>
	/// Set on each counted missile fire to show whether that missile came from the bonus pool.
	/// </summary>
	public bool isBonusMissile = false;

	/// <summary>
	/// Turns left before the next enemy attack. NextTurn decrements it and GameInit and NextWave
	/// refill it from rawStageData.enemyAttackTurn.
	/// </summary>
	int mTurn;
	public int Turn {
		get {
			return mTurn;
		}
		set {
			mTurn = value;
		}
	}

	/// <summary>
	/// Zero-based index into the current stage's wave list. NextWave advances it and GameReset sets
	/// it back to 0.
	/// </summary>
	public int mCurrentWaveListIndex = 0;

	public bool NextTurnIsGameOver {
		get {
			return isNextTurnGameOver;
		}
	}

	/// <summary>
	/// While true, On_Enemy_Dead skips its all-dead clear check. NextWave sets it, and
	/// On_EnemyManager_NextWaveMovingEnd or GameReset clears it.
	/// </summary>
	bool nextWaveCheck = false;

	/// <summary>
	/// Maps a from-state to the states TryChangeState may enter from it. A state with no key, such
	/// as Fail or Success, refuses every TryChangeState call.
	/// </summary>
	Dictionary<eGameState, List<eGameState>> dicGameStateCondition = new Dictionary<eGameState, List<eGameState>>();

	/// <summary>
	/// Read only in Awake to build waitForFever, so later changes to this field do not change the
	/// fever length.
	/// </summary>
	[SerializeField] float feverDuration = 2f;

	public float FeverTimeDuration {
		get {
			return feverDuration;
		}
	}

	/// <summary>
	/// Holds the most recently started fever timer so that GameReset can stop it and restore normal
	/// BGM.
	/// </summary>
	Coroutine feverTimerCoroutine = null;
	Coroutine pressToStartCoroutine = null;

	/// <summary>
	/// Built once in Awake and reused by every FeverTimer run.
	/// </summary>
	private WaitForSeconds waitForFever;
	private WaitForSeconds waitForFeverEndDelay;

	public eGameMode CurrentGameMode {
		get {
			return curMode;
		}
		set {
			curMode = value;
		}
	}

	#region Init

	/// <summary>
	/// Registers the notification handlers, creates the back-key object, builds the cached waits
	/// and the transition table, and hides the puzzle until PuzzleAppearAnimation shows it in
	/// GameStart.
	/// </summary>
	void Awake()
	{
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;

		// If no center exists, no handler is registered and play advances only through direct
		// calls.
		if (center != null) {
			center.AddObserver (On_BlockManager_BlockMoveStart, Message.BlockManager_BlockMoveStart);
			center.AddObserver (On_Enemy_Dead, Message.Enemy_Dead);

			center.AddObserver (On_BlockManager_MissileFire_Start, Message.BlockManager_MissileFire_Start);
			center.AddObserver (On_BlockManager_MissileFire_End, Message.BlockManager_MissileFire_End);

			center.AddObserver (On_EnemyManager_EnemyAttack_Start, Message.EnemyManager_EnemyAttack_Start);
			center.AddObserver (On_EnemyManager_EnemyAttack_End, Message.EnemyManager_EnemyAttack_End);

			center.AddObserver (On_MissileManager_AllMissileEnded, Message.MissileManager_AllMissileEnded);
			
			center.AddObserver (On_FeverTime_On, Message.FeverTime_On);
			
			center.AddObserver (On_EnemyManager_Enemy_GoToTomb, Message.EnemyManager_Enemy_GoToTomb);
			center.AddObserver (On_EnemyManager_NextWaveMovingEnd, Message.EnemyManager_NextWaveMovingEnd);
		}

		GameObject backKey = new GameObject ("Back Key Manager");
		backKey.AddComponent<BackKeyManager> ();

		OptionManager.sharedManager.SetLanguage ();

		waitForFever = new WaitForSeconds (feverDuration);
		waitForFeverEndDelay = new WaitForSeconds (1.5f);

		SetStateCondition ();
		go2048Parent.SetActive (false);
	}

	void Start()
	{
		GameInit ();

		BgmSoundManager.Instance.ChangeBGM (BgmSoundManager.EBgm.Normal);
	}

	/// <summary>
	/// Removes the same handlers Awake added, after the base singleton teardown.
	/// </summary>
	void OnDestroy()
	{
		base.OnDestroy ();

		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;

		if (center != null) {
			center.RemoveObserver (On_BlockManager_BlockMoveStart);
			center.RemoveObserver (On_Enemy_Dead);

			center.RemoveObserver (On_BlockManager_MissileFire_Start);
			center.RemoveObserver (On_BlockManager_MissileFire_End);

			center.RemoveObserver (On_EnemyManager_EnemyAttack_Start);
			center.RemoveObserver (On_EnemyManager_EnemyAttack_End);

			center.RemoveObserver (On_MissileManager_AllMissileEnded);
			
			center.RemoveObserver (On_FeverTime_On);
			
			center.RemoveObserver (On_EnemyManager_Enemy_GoToTomb);
			center.RemoveObserver (On_EnemyManager_NextWaveMovingEnd);
		}
	}

	/// <summary>
	/// Each call reads from-state, to-state. From Input, TryChangeState may enter BlockMoving,
	/// EnemyMoving or MissileFire. From PressToStart it may only enter StartProduction.
	/// StartProduction, Success, Fail and CheckToFinalMissile have no entry, so only direct
	/// CurrentState writes leave them.
	/// </summary>
	void SetStateCondition()
	{
		AddStateCondition (eGameState.PressToStart, eGameState.StartProduction);
		AddStateCondition (eGameState.UseEnemySkill, eGameState.Input);
		AddStateCondition (eGameState.BlockMoving, eGameState.Input);
		AddStateCondition (eGameState.EnemyMoving, eGameState.Input);
		AddStateCondition (eGameState.MissileFire, eGameState.Input);

		AddStateCondition (eGameState.Input, eGameState.BlockMoving);

		AddStateCondition (eGameState.Input, eGameState.EnemyMoving);
		AddStateCondition (eGameState.BlockMoving, eGameState.EnemyMoving);
		AddStateCondition (eGameState.MissileFire, eGameState.EnemyMoving);

		AddStateCondition (eGameState.Input, eGameState.MissileFire);
		AddStateCondition (eGameState.BlockMoving, eGameState.MissileFire);

		AddStateCondition (eGameState.EnemyMoving, eGameState.UseEnemySkill);

		// The two fever states lead only to each other, so FeverTimer returns to Input with a
		// direct write.
		AddStateCondition (eGameState.FeverTimeProduction, eGameState.FeverTime);
		AddStateCondition (eGameState.FeverTime, eGameState.FeverTimeProduction);
	}

	bool CheckSuccess()
	{
		switch (stageData.Success_Condition) {
		case eSuccessCondition.AllWaveClear:
			break;
		case eSuccessCondition.KillingAs:
			break;
		}
		
		return false;
	}
	#endregion

	#region Fucntion
	/// <summary>
	/// Only an exact hit on zero triggers the refill, so Turn must be positive on entry. With
	/// enemyAttackTurn 3, successive calls leave 2, 1 and then 0, and at zero Normal mode starts
	/// the enemy attack instead of returning to Input, after which Turn is refilled to 3.
	/// </summary>
	public void NextTurn()
	{
		Turn--;

		if (Turn == 0) {
			if (CurrentGameMode == eGameMode.Normal) {
				EnemyManager.Instance.EnemyAttack ();
			} else {
				this.TryChangeState (eGameState.Input);
			}

			Turn = rawStageData.enemyAttackTurn;
		} else {
			this.TryChangeState (eGameState.Input);
		}

		// Posted after the state change on both branches.
		SceneSingleton<NotificationCenter>.Instance.PostNotification (Message.GameManager_NextTurn);
	}

	/// <summary>
	/// When waves remain, Turn is refilled from enemyAttackTurn for the new wave. nextWaveCheck stays
	/// set until On_EnemyManager_NextWaveMovingEnd clears it.
	/// </summary>
	public void NextWave()
	{
		// Set before the wave check, so it stays set on the last wave as well, when GameClear
		// runs.
		nextWaveCheck = true;

		List<WaveData> waveList = GameDataManager.Instance.GetWaveDataListByStageIndex (stageData.Index);
		
		// Advances only while a later wave exists. With 3 waves, index 0 goes to 1 and index 1
		// goes to 2, and a call at index 2 clears the stage.
		if (waveList.Count - 1 > mCurrentWaveListIndex) { 
			mCurrentWaveListIndex++;

			Dictionary<string, object> userInfo = new Dictionary<string, object> ();
			userInfo.Add ("curWave", mCurrentWaveListIndex);
			SceneSingleton<NotificationCenter>.Instance.PostNotification (Message.GameManager_NextWave, userInfo);

			Turn = rawStageData.enemyAttackTurn;
		}
		else {
			GameClear ();
		}
	}

	/// <summary>
	/// Must run before StartProduction. It chooses stage data and mode from
	/// UserDataManager.CurrentStage, resets the turn and missile counters, sets up the managers and
	/// builds the stage label.
	/// </summary>
	public void GameInit()
	{
		int curStage = UserDataManager.Instance.CurrentStage;

		// Stages 1 to 5 each set their tutorial step. Other stages keep the stored CurTutorial.
		switch (curStage) {
		case 1:
			UserDataManager.Instance.CurTutorial = eTutorialType.Step1_2048;
			break;
		
		case 2:
			UserDataManager.Instance.CurTutorial = eTutorialType.Step2_ComboNFever;
			break;

		case 3:
			UserDataManager.Instance.CurTutorial = eTutorialType.Step3_LineMatch;
			break;

		case 4:
			UserDataManager.Instance.CurTutorial = eTutorialType.Step4_DoIt;
			break;

		case 5:
			UserDataManager.Instance.CurTutorial = eTutorialType.Step5_MoveDownNMissileCount;
			break;
		}

		// Stages 1 to 4 all load raw stage data 1 and play in PracticeMode with the press-to-start
		// prompt. Stage 5 takes the general branch.
		if (curStage > 0 && curStage < 5) {
			rawStageData = GameDataManager.Instance.GetRawStageData (1);
			stageData = GameDataManager.Instance.GetStageData (curStage);
			pressToStart.Set (PressToStart.Type.PressToStart);
			SceneSingleton<NotificationCenter>.Instance.SendNotification (Message.GameManager_ComingSoon);
			stageLabel.gameObject.SetActive (true);
			practiceButton.gameObject.SetActive (false);
			CurrentGameMode = eGameMode.PracticeMode;
		}
		else {
			rawStageData = GameDataManager.Instance.GetRawStageData (curStage);

			// When the stage has no raw data, the code falls back to the last cleared stage's
			// data, shows the coming-soon prompt and the practice button, and plays in
			// PracticeMode.
			if (rawStageData == null) {
				rawStageData = GameDataManager.Instance.GetRawStageData (UserDataManager.Instance.LastClearStage);
				pressToStart.Set (PressToStart.Type.ComingSoon);
				SceneSingleton<NotificationCenter>.Instance.SendNotification (Message.GameManager_ComingSoon);
				stageLabel.gameObject.SetActive (false);
				practiceButton.gameObject.SetActive (true);
				CurrentGameMode = eGameMode.PracticeMode;
			}
			else {
				pressToStart.Set (PressToStart.Type.PressToStart);
				stageLabel.gameObject.SetActive (true);
				practiceButton.gameObject.SetActive (false);
				CurrentGameMode = eGameMode.Normal;
			}
			// Follows rawStageData.stage, so the fallback also loads the last cleared stage's
			// StageData.
			stageData = GameDataManager.Instance.GetStageData (rawStageData.stage);
		}
		Turn = rawStageData.enemyAttackTurn;

		// The setter writes only attackCount, and the bonus pool keeps whatever GameReset left,
		// which is 0 after a restart.
		Attack_Count = rawStageData.missileCount;

		// Covers stages 1 to 5, one stage more than the practice range above.
		if (curStage > 0 && curStage < 6) {
			TutorialManager.Instance.Set ();
		}

		EnemyTileManager.Instance.Set ();
		EnemyManager.Instance.Set ();
		TileManager.Instance.Set ();
		BlockManager.Instance.Set ();

		eTutorialType tutorial = UserDataManager.Instance.CurTutorial;

		// Stages 1 to 4 share raw data 1, so while the tutorial is unfinished the label shows the
		// step's own number instead of rawStageData.stage.
		if (tutorial == eTutorialType.Finished || curStage <= 0 || curStage >= 5) {
			StringEditorGH.AppendFormat ("Stage {0}", rawStageData.stage);
		}
		else {
			switch (tutorial) {
			case eTutorialType.Step1_2048:
				StringEditorGH.AppendFormat ("Stage {0}", 1);
				break;

			case eTutorialType.Step2_ComboNFever:
				StringEditorGH.AppendFormat ("Stage {0}", 2);
				break;

			case eTutorialType.Step3_LineMatch:
				StringEditorGH.AppendFormat ("Stage {0}", 3);
				break;

			case eTutorialType.Step4_DoIt:
				StringEditorGH.AppendFormat ("Stage {0}", 4);
				break;

			case eTutorialType.Step5_MoveDownNMissileCount:
				StringEditorGH.AppendFormat ("Stage {0}", 5);
				break;
			}
		}
		stageLabel.text = StringEditorGH.GetString ();

		pressToStartSprite.gameObject.SetActive (true);

		BgmSoundManager.Instance.pauseBGM (false);


		AdsBannerManager.Instance.Load ();
		SceneSingleton<NotificationCenter>.Instance.PostNotification (Message.GameManager_GameInit);

	}

	/// <summary>
	/// Plays the intro and hides the prompt and label even when the transition is refused, because
	/// only PressToStart may move to StartProduction.
	/// </summary>
	public void StartProduction()
	{
		startProduction.gameObject.SetActive (true);
		startProduction.Play ();

		pressToStartSprite.gameObject.SetActive (false);
		stageLabel.gameObject.SetActive (false);

		TryChangeState (eGameState.StartProduction);

		SceneSingleton<NotificationCenter>.Instance.SendNotification (Message.GameManager_PressToStart);
	}

	/// <summary>
	/// The mode is written after StartProduction, so it overrides the mode GameInit chose.
	/// </summary>
	public void PracticeModeStart()
	{
		StartProduction ();

		CurrentGameMode = eGameMode.PracticeMode;
		pressToStart.gameObject.SetActive (false);
	}

	/// <summary>
	/// Writes Input directly, since StartProduction has no table entry. It then checks for danger
	/// from the starting positions.
	/// </summary>
	public void GameStart()
	{
		CurrentState = eGameState.Input;

		PuzzleAppearAnimation ();
		GameCameraManager.Instance.FollowBottomEnemy ();

		CheckNextMoveIsGameOver ();

		SceneSingleton<NotificationCenter>.Instance.SendNotification (Message.GameManager_GameStart);
	}

	/// <summary>
	/// KillAll(true) completes and then kills every DOTween tween. The state returns to
	/// PressToStart, the wave, turn and bonus counters are zeroed, and the managers are cleared.
	/// Stage data is not reloaded, so GameInit must run before play resumes.
	/// </summary>
	public void GameReset()
	{
		DG.Tweening.DOTween.KillAll (true);

		CurrentState = eGameState.PressToStart;

		mCurrentWaveListIndex = 0;
		Turn = 0;

		nextWaveCheck = false;

		bonusAttackCount = 0;

		TutorialManager.Instance.IsTUtorialGameClear = false;

		EnemyTileManager.Instance.Clear ();
		EnemyManager.Instance.Clear ();
		TileManager.Instance.Clear ();
		BlockManager.Instance.Clear ();
		MissileManager.Instance.Clear ();

		go2048Parent.gameObject.SetActive (false);

		if (feverTimerCoroutine != null) {
			StopCoroutine (feverTimerCoroutine);
			feverTimerCoroutine = null;
			BgmSoundManager.Instance.ChangeBGM (BgmSoundManager.EBgm.Normal);
			SceneSingleton<NotificationCenter>.Instance.SendNotification (Message.FeverTime_Off);
		}

		SceneSingleton<NotificationCenter>.Instance.SendNotification (Message.GameManager_GameReset);
	}

	public void GameReStart()
	{
		BgmSoundManager.Instance.pauseBGM (false);

		GameReset ();
		GameInit ();
	}

	/// <summary>
	/// Records the current stage as cleared and advances both stage counters by one. The state is
	/// not changed here, and GameClearCoroutine sets Success before calling this.
	/// </summary>
	public void GameClear()
	{
		SceneSingleton<NotificationCenter>.Instance.PostNotification (Message.GameManager_GameClear);

		UserDataManager.Instance.LastClearStage = UserDataManager.Instance.CurrentStage;
		UserDataManager.Instance.CurStageIndex++;
		UserDataManager.Instance.CurrentStage++;
	}

	public void GameOver(FailType failType)
	{
		// The guard makes repeated fail reports start only one WaitNGameOver.
		if (CurrentState != eGameState.Fail) {
			CurrentState = eGameState.Fail;
			StartCoroutine (WaitNGameOver (failType));
		}
	}
	#endregion

	#region ETC Function
	/// <summary>
	/// The first Begin, with zero duration, sets alpha to 0 at once, and the second fades the
	/// puzzle to 1 over 0.2 seconds.
	/// </summary>
	void PuzzleAppearAnimation()
	{
		go2048Parent.gameObject.SetActive (true);

		TweenAlpha.Begin (go2048Parent, 0f, 0f, 0f);
		TweenAlpha tween = TweenAlpha.Begin (go2048Parent, 0.2f, 1f, 0f);
	}

	/// <summary>
	/// Appends to the key's list. A duplicate pair is stored twice, which Contains does not mind.
	/// </summary>
	public void AddStateCondition(eGameState key, eGameState value)
	{
		if (dicGameStateCondition.ContainsKey (key)) {
			dicGameStateCondition [key].Add (value);
		} else {
			List<eGameState> valueList = new List<eGameState> ();
			valueList.Add (value);

			dicGameStateCondition.Add (key, valueList);
		}
	}

	/// <summary>
	/// Refused transitions change nothing and send no notification. For example,
	/// TryChangeState(Input) while in Fail leaves the state at Fail.
	/// </summary>
	public void TryChangeState(eGameState state)
	{
		if (dicGameStateCondition.ContainsKey (CurrentState)) {
			if (dicGameStateCondition [CurrentState].Contains (state)) {
				CurrentState = state;
			}
		}
	}

	/// <summary>
	/// Needs coreList to be non-empty. An enemy at y 1 with Down_Tile_Count 2 gives 1 - 2 = -1,
	/// which is below 0 and flags danger. The notification is sent whether or not danger is found.
	/// </summary>
	void CheckNextMoveIsGameOver()
	{
		isNextTurnGameOver = false;
		EnemyManagerCore bottomEnemyCore = EnemyManager.Instance.coreList [0];

		List<Enemy> enemies = bottomEnemyCore.enemyList;

		for (int i = 0; i < enemies.Count; i++) {
			Enemy checkEnemy = enemies [i];
			int downCount = checkEnemy.Enemy_Data.Down_Tile_Count;
			float bottomIndex = checkEnemy.location.y;

			// One enemy is enough to set the flag, and the loop still visits the rest.
			if (bottomIndex - downCount < 0) {
				isNextTurnGameOver = true;
			}
		}
		if (isNextTurnGameOver) {
			EffectManager.Instance.PlayDangerEffect ();
		}

		SceneSingleton<NotificationCenter>.Instance.SendNotification (Message.GameManager_NextMoveIsGameOver);
	}

	void CheckTutorialNCreate()
	{
		if (UserDataManager.Instance.TutorialFinished) {
			return;
		}

		curTutorialStep = eTutorialStep.RightMove;

		UIManager.Instance.Tutorial ();
	}
	#endregion

	#region OnClick Button
	public void OnClick_AttackButton()
	{
		// Attack_Count includes bonus missiles, so the button still works with regular missiles at
		// 0 and bonus missiles left.
		if (Attack_Count > 0) {
			SceneSingleton<NotificationCenter>.Instance.PostNotification (Message.AttackButton_OnClick);
		}
	}

	public void OnClick_Reset_TEST()
	{
		UserDataManager.Instance.CurrentStage = 1;
		UserDataManager.Instance.TutorialFinished = false;
		GameReStart ();
	}

	public void OnClick_Fever_TEST()
	{
		// Writes the state directly, bypassing the table, and only when fever is not already
		// running.
		if (CurrentState != eGameState.FeverTime && CurrentState != eGameState.FeverTimeProduction) {
			CurrentState = eGameState.FeverTimeProduction;
			EffectManager.Instance.PlayFeverTime (1);
		}
	}
	#endregion


	#region Coroutine
	/// <summary>
	/// After feverDuration it restores normal BGM, sends FeverTime_Off and moves FeverTime to
	/// FeverTimeProduction. After 1.5 seconds more it writes Input, unless the round has meanwhile
	/// reached Success, Fail or CheckToFinalMissile.
	/// </summary>
	IEnumerator FeverTimer()
	{
		float stack = 0f;
		yield return waitForFever;
		BgmSoundManager.Instance.ChangeBGM (BgmSoundManager.EBgm.Normal);
		SceneSingleton<NotificationCenter>.Instance.SendNotification (Message.FeverTime_Off);

		this.TryChangeState (eGameState.FeverTimeProduction);

		yield return waitForFeverEndDelay;

		if (CurrentState != eGameState.Success && CurrentState != eGameState.Fail && CurrentState != eGameState.CheckToFinalMissile) {
			CurrentState = eGameState.Input;
		}
	}

	/// <summary>
	/// Sets Success at once so that later On_Enemy_Dead calls skip the clear, then waits one frame
	/// at a time until no death animations remain before calling GameClear.
	/// </summary>
	IEnumerator GameClearCoroutine()
	{
		FBLog.StageSuccess (rawStageData.stage);

		CurrentState = eGameState.Success;
		BgmSoundManager.Instance.pauseBGM (true);

		while (EnemyManager.Instance.deadAnimatingEnemies.Count > 0) {
			yield return null;
		}

		GameClear ();
	}

	/// <summary>
	/// Waits 0.85 seconds. MissileEmpty then posts GameOver carrying failType, which the popup
	/// manager reads, and LineOverDown sends LineOverProduction and instantiates the line-over
	/// prefab from Resources. Other fail types do nothing after the wait.
	/// </summary>
	IEnumerator WaitNGameOver(FailType failType)
	{
		FBLog.StageFail (rawStageData.stage);

		BgmSoundManager.Instance.pauseBGM (true);

		yield return new WaitForSeconds (0.85f);

		if (failType == FailType.MissileEmpty) {
			Dictionary<string, object> userInfo = new Dictionary<string, object> ();
			userInfo.Add ("failType", failType);
			SceneSingleton<NotificationCenter>.Instance.PostNotification (Message.GameManager_GameOver, userInfo);
		}
		else if (failType == FailType.LineOverDown) {
			SceneSingleton<NotificationCenter>.Instance.SendNotification (Message.GameManager_LineOverProduction);
			Object.Instantiate (Resources.Load ("Prefab/LineOverGameFailProduction"));
		}
	}
	#endregion

	#region Notification
	void On_BlockManager_BlockMoveStart(Notification notification)
	{
		TryChangeState (eGameState.BlockMoving);
	}

	void On_BlockManager_AllBlockMoveEnded(Notification notification)
	{
		NextTurn ();
	}

	/// <summary>
	/// userInfo["enemy"] must hold an Enemy. The clear check runs only when stage data exists, no
	/// wave switch is pending, every enemy is dead and Success is not yet set.
	/// </summary>
	void On_Enemy_Dead(Notification notification)
	{
		Enemy enemy = (Enemy)notification.userInfo ["enemy"];

		CheckNextMoveIsGameOver ();

		if (stageData != null && nextWaveCheck == false) {
			if (EnemyManager.Instance.CheckEnemyAllDead () == true) {
				if (CurrentState != eGameState.Success) {
					if (CurrentGameMode == eGameMode.Normal) {
						// In Normal mode, stage 5 also marks the tutorial finished and stops the
						// camera follow.
						if (UserDataManager.Instance.CurTutorial == eTutorialType.Step5_MoveDownNMissileCount) {
							UserDataManager.Instance.CurTutorial = eTutorialType.Finished;
							StartCoroutine (GameClearCoroutine ());
							GameCameraManager.Instance.StopFollowBottomEnemy ();
							TutorialManager.Instance.IsTUtorialGameClear = true;
						} else {
							StartCoroutine (GameClearCoroutine ());
						}
					} else {
						// In practice mode, only an unfinished tutorial can clear the stage here.
						eTutorialType tutorial = UserDataManager.Instance.CurTutorial;

						if (tutorial != eTutorialType.Finished) {
							// Steps 1 to 4 advance and clear only when the enemy that just died
							// has the OriginValue written for that step. Otherwise play continues.
							// Step 5 clears on any all-dead check.
							switch (tutorial) {
							case eTutorialType.Step1_2048:
								if (enemy.OriginValue == 4) {
									UserDataManager.Instance.CurTutorial = eTutorialType.Step2_ComboNFever;
									StartCoroutine (GameClearCoroutine ());
									GameCameraManager.Instance.StopFollowBottomEnemy ();
									TutorialManager.Instance.IsTUtorialGameClear = true;
								}
								break;

							case eTutorialType.Step2_ComboNFever:
								if (enemy.OriginValue == 32) {
									UserDataManager.Instance.CurTutorial = eTutorialType.Step3_LineMatch;
									StartCoroutine (GameClearCoroutine ());
									GameCameraManager.Instance.StopFollowBottomEnemy ();
									TutorialManager.Instance.IsTUtorialGameClear = true;
								}
								break;

							case eTutorialType.Step3_LineMatch:
								if (enemy.OriginValue == 32) {
									UserDataManager.Instance.CurTutorial = eTutorialType.Step4_DoIt;
									StartCoroutine (GameClearCoroutine ());
									GameCameraManager.Instance.StopFollowBottomEnemy ();
									TutorialManager.Instance.IsTUtorialGameClear = true;
								}
								break;

							case eTutorialType.Step4_DoIt:
								if (enemy.OriginValue == 64) {
									UserDataManager.Instance.CurTutorial = eTutorialType.Step5_MoveDownNMissileCount;
									StartCoroutine (GameClearCoroutine ());
									GameCameraManager.Instance.StopFollowBottomEnemy ();
									TutorialManager.Instance.IsTUtorialGameClear = true;
								}
								break;

							case eTutorialType.Step5_MoveDownNMissileCount:
								UserDataManager.Instance.CurTutorial = eTutorialType.Finished;
								StartCoroutine (GameClearCoroutine ());
								GameCameraManager.Instance.StopFollowBottomEnemy ();
								TutorialManager.Instance.IsTUtorialGameClear = true;
								break;
							}
						}
					}
				}
			}
		}
	}
		
	void On_EnemyManager_NextWaveMovingEnd(Notification notification)
	{
		nextWaveCheck = false;
	}

	/// <summary>
	/// FeverTime may only move to FeverTimeProduction, so the TryChangeState call leaves fever in
	/// place and the check below catches it. Fever and practice fires are not counted.
	/// </summary>
	void On_BlockManager_MissileFire_Start(Notification notification)
	{
		TryChangeState (eGameState.MissileFire);

		if (CurrentState == eGameState.FeverTime || CurrentGameMode == eGameMode.PracticeMode) {
			return;
		}

		// Reads the raw field, so bonus missiles are spent only once regular missiles are gone.
		// With attackCount 1 and bonus 1, the first fire leaves Attack_Count at 1 and shows the
		// warning, and the second leaves 0 and enters CheckToFinalMissile.
		if (attackCount > 0) {
			isBonusMissile = false;
			Attack_Count = attackCount - 1;

		} else {
			isBonusMissile = true;
			Bonus_Attack--;
		}
		if (Attack_Count == 1) {
			UIManager.Instance.Warning_In2048Puzzle ("warning_final_missile", 0.8f);

		}
		if (Attack_Count <= 0) {

			// A direct write, and CheckToFinalMissile has no table entry, so TryChangeState cannot
			// leave this state.
			CurrentState = eGameState.CheckToFinalMissile;
		}
	}

	void On_BlockManager_MissileFire_End(Notification notification)
	{
		// Outside fever, a block is spawned even when the return to Input is refused, for example
		// in CheckToFinalMissile.
		if (CurrentState != eGameState.FeverTime) {
			TryChangeState (eGameState.Input);
			BlockManager.Instance.CreateBlockToRandomTile ();
		}
	}

	void On_EnemyManager_EnemyAttack_Start(Notification notification)
	{
		TryChangeState (eGameState.EnemyMoving);
	}

	void On_EnemyManager_EnemyAttack_End(Notification notification)
	{
		CheckNextMoveIsGameOver ();
	}

	void On_MissileManager_AllMissileEnded(Notification notification)
	{
		// Ends the game only with no missiles left and some enemy alive. An all-dead board is
		// handled by the clear path in On_Enemy_Dead.
		if (Attack_Count <= 0) {
			if (EnemyManager.Instance.CheckEnemyAllDead () == false) {
				GameOver (FailType.MissileEmpty);
			}
		}
	}

	void On_FeverTime_On(Notification notification)
	{
		// FeverTime is allowed only from FeverTimeProduction, but the timer and the fever BGM
		// start in either case.
		TryChangeState (eGameState.FeverTime);

		feverTimerCoroutine = StartCoroutine (FeverTimer ());
		BgmSoundManager.Instance.ChangeBGM (BgmSoundManager.EBgm.Fever);
	}

	void On_EnemyManager_Enemy_GoToTomb(Notification notification)
	{
		// No respawn once a tutorial clear is flagged. Otherwise, in practice mode, the enemy in
		// userInfo["enemy"] is recreated.
		if (TutorialManager.Instance.IsTUtorialGameClear == true) {
			return;
		}

		Enemy respawnEnemy = (Enemy)notification.userInfo ["enemy"];

		if (CurrentGameMode == eGameMode.PracticeMode) {
			EnemyManager.Instance.CreateEnemy_ForPracticeMode(respawnEnemy);
		}
	}
	#endregion
}
