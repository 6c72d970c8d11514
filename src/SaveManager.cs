/*
 * Keeps the game's progress and settings as PlayerPrefs entries: per-stage records, the selected
 * stage, the world map position, coins, play item stocks and the next item chosen, owned costumes,
 * scenario and tutorial flags, sound volumes, the last treasure draw and debug-room tuning values.
 * Most writes go through SetInt, SetFloat and Delete, which save after each call. saveStageRecord,
 * deletAllGetCostume and saveSelectedStage write their keys themselves and save once at the end.
 * Keys for stage records, stage rewards, costumes and scenarios carry a number, as in
 * "StageRecordTime7" for stage 7.
 */
using UnityEngine;

/// <summary>
/// Save data. Every value has its own PlayerPrefs key; each write is saved at once. A value never
/// written loads as its default: 0, false, "" unless a default is named below.
/// </summary>
public static class SaveManager {

	//-------------------------------
	//	調整パラメータ(デバッグルーム)の初期値
	public const float DEFAULT_JUMP_POWER = 8.0f;
	/// <summary>
	/// Each default is what the matching loadDebugGroomParameter method returns while its key is
	/// unsaved or after its delete method has run.
	/// </summary>
	public const float DEFAULT_MOVE_SPEED_LIMIT = 5.0f;
	public const float DEFAULT_MOVE_ACCELERATING_POWER = 10.0f;
	public const float DEFAULT_ARROW_SPEED_LIMIT = 3.0f;
	public const float DEFAULT_JOYPAD_SENSITIVITY_POSITIVE = 1.0f;
	public const float DEFAULT_JOYPAD_SENSITIVITY_NEGATIVE = 1.0f;
	public const float DEFAULT_NO_DAMAGE = 2.0f;	//	秒
	//-------------------------------

	static void SetInt(string key, int value) {
		// PlayerPrefs.Save writes every pending change to storage, so each single write costs a
		// full save; batches such as saveStageRecord set all their keys first and save once.
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	static void SetFloat(string key, float value) {
		PlayerPrefs.SetFloat(key, value);
		PlayerPrefs.Save();
	}

	static void Delete(string key) {
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.Save();
	}

	//-------------------------------
	//	ステージの記録
	/// <summary>
	/// A stage never saved gives a record with no rank, time 0 and score 0.
	/// </summary>
	public static StagePlayRecord loadStageRecord(int stageNumber) {
		// Each field has its own key with the stage number appended, so stage 7's time is
		// "StageRecordTime7"; the rank is stored as the enum's int and cast back.
		var record = new StagePlayRecord();
		record.combo = PlayerPrefs.GetInt("StageRecordCombo" + stageNumber);
		record.life = PlayerPrefs.GetInt("StageRecordLife" + stageNumber);
		record.rank = (StagePlayRecord.Rank)PlayerPrefs.GetInt("StageRecordRank" + stageNumber);
		record.time = PlayerPrefs.GetFloat("StageRecordTime" + stageNumber);
		record.totalScore = PlayerPrefs.GetInt("StageRecordTotalScore" + stageNumber);
		return record;
	}

	/// <summary>
	/// Overwrites all five keys whatever was stored before; nothing here compares the new record
	/// with the old one, so the caller decides when to call it.
	/// </summary>
	public static void saveStageRecord(int stageNumber, StagePlayRecord record) {
		PlayerPrefs.SetInt("StageRecordCombo" + stageNumber, record.combo);
		PlayerPrefs.SetInt("StageRecordLife" + stageNumber, record.life);
		PlayerPrefs.SetInt("StageRecordRank" + stageNumber, (int)record.rank);
		PlayerPrefs.SetFloat("StageRecordTime" + stageNumber, record.time);
		PlayerPrefs.SetInt("StageRecordTotalScore" + stageNumber, record.totalScore);
		PlayerPrefs.Save();
	}

	//-------------------------------
	//	選択したステージ
	/// <summary>
	/// "mapData7", or "dl:name" for a stage picked in the debug room.
	/// </summary>
	public static void saveSelectedStage(string stage) {
		PlayerPrefs.SetString("SelectedStage", stage);
		PlayerPrefs.Save();
	}

	public static string loadSelectedStage() {
		return PlayerPrefs.GetString("SelectedStage");
	}

	/// <summary>
	/// 0 is the debug room's test stage.
	/// </summary>
	public static void saveSelectedStageNumber(int stageNumber) {
		// A number never saved also loads as 0, the same as the debug room's test stage.
		SetInt("SelectedStageNumber", stageNumber);
	}

	public static int loadSelectedStageNumber() {
		return PlayerPrefs.GetInt("SelectedStageNumber");
	}

	/// <summary>
	/// Saves the continent of the stage: 1 to 10 grass 0, 11 to 20 desert 1, 21 to 30 volcano 2.
	/// </summary>
	public static void saveStageKind(int stageNumber) {
		// Stage 15 gives 1 and stage 25 gives 2; stage 0, 31 and anything below 1 or above 30 fall
		// to 0 along with stages 1 to 10.
		int stageKind = 0;
		if (stageNumber > 10 && stageNumber <= 20) {
			stageKind = 1;
		} else if (stageNumber > 20 && stageNumber <= 30) {
			stageKind = 2;
		}
		SetInt("StageKind", stageKind);
	}

	//-------------------------------
	//	ワールドマップ
	public static void saveStageKindSceneWorld(int stageKind) {
		SetInt("StageKindSceneWorld", stageKind);
	}

	public static int loadStageKindSceneWorld() {
		return PlayerPrefs.GetInt("StageKindSceneWorld");
	}

	public static void saveScrollPosition(float position) {
		SetFloat("ScrollPosition", position);
	}

	public static float loadScrollPosition() {
		return PlayerPrefs.GetFloat("ScrollPosition");
	}

	//-------------------------------
	//	コイン
	public static int loadCoinCount() {
		return PlayerPrefs.GetInt("CoinCount");
	}

	public static void addCoinCount(int num) {
		// The new count is the stored count plus num, written back as is; a negative num lowers
		// it.
		SetInt("CoinCount", loadCoinCount() + num);
	}

	public static void subCoinCount(int num) {
		SetInt("CoinCount", loadCoinCount() - num);
	}

	//-------------------------------
	//	プレイアイテム
	//	所持数は0からSceneShop.MaxNumberまで

	static void AddItem(string key) {
		// One more than the stored count, held at SceneShop.MaxNumber, so a reward at the cap
		// leaves the stock unchanged.
		int num = PlayerPrefs.GetInt(key) + 1;
		if (num > SceneShop.MaxNumber) {
			num = SceneShop.MaxNumber;
		}
		SetInt(key, num);
	}

	static void MinusItem(string key) {
		// One less, held at 0, so taking from an empty stock stores 0 again.
		int num = PlayerPrefs.GetInt(key) - 1;
		if (num < 0) {
			num = 0;
		}
		SetInt(key, num);
	}

	//	次のプレイで使うアイテム(WorldItemSelect.itemKindと同じ 1〜4)
	static void SelectItem(int itemKind) {
		// The four saveGetSelect methods store 1 to 4 here, while the treasure draw's
		// LotExpendItem counts the same items 0 to 3.
		SetInt("SelectItem", itemKind);
	}

	public static int loadUpTDrink() {
		return PlayerPrefs.GetInt("UpTDrink");
	}

	public static void saveGetUpTDrink() {
		AddItem("UpTDrink");
	}

	public static void saveGetUpTDrink02() {
		// Sets the stock to 90 directly through SetInt, without AddItem's cap.
		SetInt("UpTDrink", 90);
	}

	public static void saveMinusUpTDrink() {
		MinusItem("UpTDrink");
	}

	public static void saveGetSelectUpTDrink() {
		SelectItem(1);
	}

	public static void deletGetUpTDrink() {
		// Removes the key, so loadUpTDrink returns 0 afterwards.
		Delete("UpTDrink");
	}

	public static int loadHopupTimer() {
		return PlayerPrefs.GetInt("HopupTimer");
	}

	public static void saveGetHopupTimer() {
		AddItem("HopupTimer");
	}

	public static void saveGetHopupTimer02() {
		SetInt("HopupTimer", 90);
	}

	public static void saveMinusHopupTimer() {
		MinusItem("HopupTimer");
	}

	public static void saveGetSelectHopupTimer() {
		SelectItem(2);
	}

	public static void deletHopupTimer() {
		Delete("HopupTimer");
	}

	public static int loadStand() {
		return PlayerPrefs.GetInt("Stand");
	}

	public static void saveGetStand() {
		AddItem("Stand");
	}

	public static void saveGetStand02() {
		SetInt("Stand", 90);
	}

	public static void saveMinusStand() {
		MinusItem("Stand");
	}

	public static void saveGetSelectStand() {
		SelectItem(3);
	}

	public static void deletStand() {
		Delete("Stand");
	}

	public static int loadCoinWorld() {
		return PlayerPrefs.GetInt("CoinWorld");
	}

	public static void saveGetCoinWorld() {
		AddItem("CoinWorld");
	}

	public static void saveGetCoinWorld02() {
		SetInt("CoinWorld", 90);
	}

	public static void saveMinusCoinWorld() {
		MinusItem("CoinWorld");
	}

	public static void saveGetSelectCoinWorld() {
		SelectItem(4);
	}

	public static void deletCoinWorld() {
		Delete("CoinWorld");
	}

	//-------------------------------
	//	コスチューム
	public static bool loadGetCostume(int costume) {
		// Owned only when the key holds 1; costume 2's key is "GetCostume2".
		return PlayerPrefs.GetInt("GetCostume" + costume) == 1;
	}

	public static void saveGetCostume(int costume) {
		SetInt("GetCostume" + costume, 1);
	}

	public static void deletAllGetCostume() {
		// Deletes keys 0 up to COSTUME_NUM_MAX minus one with DeleteKey and saves once after the
		// loop.
		for (int i = 0; i < (int)TreasureButton.COSTUME.COSTUME_NUM_MAX; i++) {
			PlayerPrefs.DeleteKey("GetCostume" + i);
		}
		PlayerPrefs.Save();
	}

	public static TreasureButton.COSTUME loadCurrentCostume() {
		// The stored int is cast back to the enum; with nothing saved it is the COSTUME value 0.
		return (TreasureButton.COSTUME)PlayerPrefs.GetInt("CurrentCostume");
	}

	public static void saveCurrentCostume(TreasureButton.COSTUME costume) {
		SetInt("CurrentCostume", (int)costume);
	}

	//-------------------------------
	//	シナリオ、チュートリアル
	public static bool loadPlayedScenarioInWorld(int num) {
		// A scenario counts as played when its key, such as "PlayedScenarioInWorld3" for 3, holds
		// 1.
		return PlayerPrefs.GetInt("PlayedScenarioInWorld" + num) == 1;
	}

	public static bool loadPlayedTutorialInWorld() {
		return PlayerPrefs.GetInt("PlayedTutorialInWorld") == 1;
	}

	public static void savePlayedTutorialInWorld() {
		SetInt("PlayedTutorialInWorld", 1);
	}

	//-------------------------------
	//	音量 0〜1、保存がなければ最大
	public static float loadSoundVolumeBgm() {
		return PlayerPrefs.GetFloat("SoundVolumeBgm", 1.0f);
	}

	public static float loadSoundVolumeSe() {
		return PlayerPrefs.GetFloat("SoundVolumeSe", 1.0f);
	}

	public static float loadSoundVolumeVoice() {
		return PlayerPrefs.GetFloat("SoundVolumeVoice", 1.0f);
	}

	//-------------------------------
	//	宝箱の抽選結果(LottelyTreasureが保存し、TreasureButtonが読んで消す)
	public static void saveBoxColor(int coler) {
		// LottelyTreasure saves 0, 1 or 2 here, taken from its table.
		SetInt("BoxColor", coler);
	}

	public static int loadBoxColor() {
		return PlayerPrefs.GetInt("BoxColor");
	}

	public static void deletBoxColor() {
		Delete("BoxColor");
	}

	public static void saveItemKind(int itemKind) {
		SetInt("ItemKind", itemKind);
	}

	public static int loadItemKind() {
		return PlayerPrefs.GetInt("ItemKind");
	}

	public static void deletItemKind() {
		Delete("ItemKind");
	}

	/// <summary>
	/// Teaser kinds 0 to 4 come from the fourth column of the draw table.
	/// </summary>
	public static void saveYokokuKind(int yokokuKind) {
		SetInt("YokokuKind", yokokuKind);
	}

	public static int loadYokokuKind() {
		return PlayerPrefs.GetInt("YokokuKind");
	}

	public static void deletYokokuKind() {
		Delete("YokokuKind");
	}

	public static void saveLotExpendItem(int id) {
		// Saved only when the draw gives a play item; other draws leave the last value.
		SetInt("LotExpendItem", id);
	}

	public static int loadLotExpendItem() {
		return PlayerPrefs.GetInt("LotExpendItem");
	}

	public static void deletExpendItem() {
		Delete("LotExpendItem");
	}

	public static void saveGetCoinNum(int num) {
		// Only a coin draw writes this key, with 100, 300, 500 or 2000; other draws leave the
		// previous amount.
		SetInt("GetCoinNum", num);
	}

	public static int loadGetCoinNum() {
		return PlayerPrefs.GetInt("GetCoinNum");
	}

	/// <summary>
	/// Marks the stage's reward of that rank (0 to 2) as owned.
	/// </summary>
	public static void saveGetItemKind(int stageNumber, int itemKind) {
		// Stage 12's rank 2 reward is stored as "GetItemKind12_2" set to 1.
		SetInt("GetItemKind" + stageNumber + "_" + itemKind, 1);
	}

	//-------------------------------
	//	調整パラメータ(デバッグルーム)
	public static float loadDebugGroomParameterJumpPower(int i) {
		// Tuning values with an index i keep one entry per index, as in
		// "DebugGroomParameterJumpPower0"; while unsaved they read as the DEFAULT constants above.
		return PlayerPrefs.GetFloat("DebugGroomParameterJumpPower" + i, DEFAULT_JUMP_POWER);
	}

	public static void saveDebugGroomParameterJumpPower(int i, float value) {
		SetFloat("DebugGroomParameterJumpPower" + i, value);
	}

	public static void deleteDebugGroomParameterJumpPower(int i) {
		Delete("DebugGroomParameterJumpPower" + i);
	}

	public static float loadDebugGroomParameterMoveSpeedLimit(int i) {
		return PlayerPrefs.GetFloat("DebugGroomParameterMoveSpeedLimit" + i, DEFAULT_MOVE_SPEED_LIMIT);
	}

	public static void saveDebugGroomParameterMoveSpeedLimit(int i, float value) {
		SetFloat("DebugGroomParameterMoveSpeedLimit" + i, value);
	}

	public static void deleteDebugGroomParameterMoveSpeedLimit(int i) {
		Delete("DebugGroomParameterMoveSpeedLimit" + i);
	}

	public static float loadDebugGroomParameterMoveAcceleratingPower(int i) {
		return PlayerPrefs.GetFloat("DebugGroomParameterMoveAcceleratingPower" + i, DEFAULT_MOVE_ACCELERATING_POWER);
	}

	public static void saveDebugGroomParameterMoveAcceleratingPower(int i, float value) {
		SetFloat("DebugGroomParameterMoveAcceleratingPower" + i, value);
	}

	public static void deleteDebugGroomParameterMoveAcceleratingPower(int i) {
		Delete("DebugGroomParameterMoveAcceleratingPower" + i);
	}

	public static float loadDebugGroomParameterArrowSpeedLimit(int i) {
		return PlayerPrefs.GetFloat("DebugGroomParameterArrowSpeedLimit" + i, DEFAULT_ARROW_SPEED_LIMIT);
	}

	public static void saveDebugGroomParameterArrowSpeedLimit(int i, float value) {
		SetFloat("DebugGroomParameterArrowSpeedLimit" + i, value);
	}

	public static void deleteDebugGroomParameterArrowSpeedLimit(int i) {
		Delete("DebugGroomParameterArrowSpeedLimit" + i);
	}

	public static float loadDebugGroomParameterJoypadSensitivityPositive() {
		// The joypad sensitivities and the no-damage time each have a single key, with no index.
		return PlayerPrefs.GetFloat("DebugGroomParameterJoypadSensitivityPositive", DEFAULT_JOYPAD_SENSITIVITY_POSITIVE);
	}

	public static void saveDebugGroomParameterJoypadSensitivityPositive(float value) {
		SetFloat("DebugGroomParameterJoypadSensitivityPositive", value);
	}

	public static void deleteDebugGroomParameterJoypadSensitivityPositive() {
		Delete("DebugGroomParameterJoypadSensitivityPositive");
	}

	public static float loadDebugGroomParameterJoypadSensitivityNegative() {
		return PlayerPrefs.GetFloat("DebugGroomParameterJoypadSensitivityNegative", DEFAULT_JOYPAD_SENSITIVITY_NEGATIVE);
	}

	public static void saveDebugGroomParameterJoypadSensitivityNegative(float value) {
		SetFloat("DebugGroomParameterJoypadSensitivityNegative", value);
	}

	public static void deleteDebugGroomParameterJoypadSensitivityNegative() {
		Delete("DebugGroomParameterJoypadSensitivityNegative");
	}

	public static float loadDebugGroomParameterNoDamage() {
		// The no-damage time is in seconds and reads as 2 until saved.
		return PlayerPrefs.GetFloat("DebugGroomParameterNoDamage", DEFAULT_NO_DAMAGE);
	}

	public static void saveDebugGroomParameterNoDamage(float value) {
		SetFloat("DebugGroomParameterNoDamage", value);
	}

	public static void deleteDebugGroomParameterNoDamage() {
		// After a delete, the next load gives the default again.
		Delete("DebugGroomParameterNoDamage");
	}
}
