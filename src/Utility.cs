/*
 * ConvertDb turns a linear volume in [0, 1] into decibels for an AudioMixer; input outside that
 * range is clamped to its ends.
 */
using UnityEngine;

public class Utility {

	// 音量マックスを1としてデシベルに変換する
	public static float ConvertDb ( float v )
	{
		// AudioMixerでマスター音量を操作するに当たって、
		// デシベルに直す作業が必要。
		// -80(無音)〜0(最大)の値に0-1で入ってきた数値を直す
		float db = 0.0f;
		if (v <= 0.0f)
		{
			db = -80.0f;
			
		}else if ( v >= 1F ){
			db = 0;
		} else
		{
			// 30を掛けるというのが決まり
			// そうしないと0.5であっても半分には聞こえない

			db = 30.0f * Mathf.Log10(v);
			// 上限と下限を超えないように制限
			db = Mathf.Clamp(db, -80.0f, 0.0f);
		}
		return db;
	}
}
