// Stand-in of the tweening plug-in: ValueTo, Stop, Hash and EaseType as the game calls them.
// ValueTo adds an iTween component to the target that runs the tween over game time.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutQuad,
	}

	private object from;
	private object to;
	private float time = 1f;
	private EaseType easeType = EaseType.linear;
	private string onupdate;
	private GameObject onupdatetarget;
	private float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Tweens from "from" to "to" (float or Vector2) over "time" seconds and sends each value to
	/// the "onupdate" method of "onupdatetarget" (the target when none is given).
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = args["from"];
		tween.to = args["to"];
		if (args.ContainsKey("time")) {
			tween.time = System.Convert.ToSingle(args["time"]);
		}
		if (args.ContainsKey("easeType")) {
			tween.easeType = (EaseType)args["easeType"];
		}
		tween.onupdate = args["onupdate"] as string;
		tween.onupdatetarget = args.ContainsKey("onupdatetarget") ? (GameObject)args["onupdatetarget"] : target;
	}

	/// <summary>Ends every tween running on the target.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) {
			Destroy(tween);
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f && elapsed < time ? elapsed / time : 1f;
		float e = Ease(t);

		object value;
		if (from is Vector2) {
			Vector2 a = (Vector2)from;
			Vector2 b = (Vector2)to;
			value = new Vector2(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e);
		} else {
			float a = System.Convert.ToSingle(from);
			float b = System.Convert.ToSingle(to);
			value = a + (b - a) * e;
		}

		if (onupdate != null && onupdatetarget != null) {
			onupdatetarget.SendMessage(onupdate, value);
		}
		if (t >= 1f) {
			Destroy(this);
		}
	}

	private float Ease(float t)
	{
		if (easeType == EaseType.easeInOutQuad) {
			return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
		}
		return t;
	}
}
