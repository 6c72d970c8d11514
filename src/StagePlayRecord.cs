/// <summary>
/// The best play of one stage, as SaveManager keeps it per stage number.
/// </summary>
public class StagePlayRecord {

	/// <summary>
	/// NONE means not cleared yet; the rest rise from D to S, so the better rank compares larger.
	/// </summary>
	public enum Rank {
		NONE,
		D,
		C,
		B,
		A,
		S,
	}

	public int combo;
	public int life;
	public Rank rank;
	public float time;		// 秒
	public int totalScore;

	/// <summary>
	/// "S" to "D"; string.Empty for NONE, which the callers read as "not cleared".
	/// </summary>
	public static string Rank2String(Rank rank) {
		switch (rank) {
		case Rank.S:
			return "S";
		case Rank.A:
			return "A";
		case Rank.B:
			return "B";
		case Rank.C:
			return "C";
		case Rank.D:
			return "D";
		default:
			return string.Empty;
		}
	}
}
