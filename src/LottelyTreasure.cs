using UnityEngine;

/// <summary>
/// Draws the treasure box's reward before SceneTreasureBox loads and saves it for TreasureButton.
/// </summary>
public class LottelyTreasure : MonoBehaviour {

	/// <summary>
	/// One row per reward, from common to rare: item kind, weight (out of 100), box colour (an
	/// index of TreasureButton.boxTexture) and teaser kind. The rarer the row, the stronger box
	/// and teaser announce it.
	/// </summary>
	static readonly int[,] LOT_TABLE = {
		// 種類, 重み, 宝箱の色, 予告演出
		{ 0, 30, 0, 0 },	//	ステージのアイテム ランク0
		{ 3, 30, 0, 0 },	//	コイン
		{ 4, 16, 1, 1 },	//	プレイアイテム
		{ 1, 14, 1, 2 },	//	ステージのアイテム ランク1
		{ 2,  6, 2, 3 },	//	ステージのアイテム ランク2
		{ 5,  4, 2, 4 },	//	ステージのコスチューム
	};

	//	コインの枚数(GetCoinは1000以下を3桁、それより上を4桁で表示する)
	static readonly int[] COIN_TABLE = { 100, 300, 500, 2000 };

	/// <summary>
	/// Saves item kind, box colour and teaser kind; for coins (kind 3) also the amount, which is
	/// added to the wallet here; for a play item (kind 4) which one, 0 to 3 in the order of
	/// WorldItemSelect.SELECT_ITEM_KIND (T-drink, hop-up timer, stand, coin item), of which one is
	/// added to its stock here.
	/// </summary>
	public void LottlyManager() {
		int lot = Random.Range (0, 100);
		int row = 0;
		while (lot >= LOT_TABLE [row, 1]) {
			lot -= LOT_TABLE [row, 1];
			row++;
		}

		int itemkind = LOT_TABLE [row, 0];
		SaveManager.saveItemKind (itemkind);
		SaveManager.saveBoxColor (LOT_TABLE [row, 2]);
		SaveManager.saveYokokuKind (LOT_TABLE [row, 3]);

		if (itemkind == 3) {
			int coin = COIN_TABLE [Random.Range (0, COIN_TABLE.Length)];
			SaveManager.saveGetCoinNum (coin);
			SaveManager.addCoinCount (coin);
		} else if (itemkind == 4) {
			int playItem = Random.Range (0, 4);
			SaveManager.saveLotExpendItem (playItem);
			switch (playItem) {
			case 0:
				SaveManager.saveGetUpTDrink ();
				break;
			case 1:
				SaveManager.saveGetHopupTimer ();
				break;
			case 2:
				SaveManager.saveGetStand ();
				break;
			case 3:
				SaveManager.saveGetCoinWorld ();
				break;
			}
		}
	}
}
