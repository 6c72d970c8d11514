using UnityEngine;

/// <summary>
/// The run's clock: leftTime counts down from the stage's limit and march_time counts the time
/// run, both only between StartGame or Continue and Stop.
/// </summary>
public class TimeValue : MonoBehaviour
{
    // 制限時間（秒）
    [SerializeField]
    private float limitTime = 120.0f;

    // 残り時間
    public float leftTime;
    // 経過時間
    public float march_time;

    private bool isCounting;

    void Awake()
    {
        leftTime = limitTime;
        march_time = 0;
    }

    void Update()
    {
        if (!isCounting)
        {
            return;
        }
        march_time += Time.deltaTime;
        // The time left stops at 0 and does not go negative.
        leftTime = Mathf.Max(leftTime - Time.deltaTime, 0);
    }

    //時間計測開始
    public void StartGame()
    {
        isCounting = true;
    }

    public void Stop()
    {
        isCounting = false;
    }

    // Counting goes on from where Stop left it.
    public void Continue()
    {
        isCounting = true;
    }
}
