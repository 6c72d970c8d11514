using UnityEngine;

/// <summary>
/// The player's side of a run that GameMain drives: whether the player may move, the combo
/// counts, the lives lost and the stage music.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    // 最長コンボ数
    public int longestCombo;
    // 現在のコンボ数
    public int currentCombo;

    [SerializeField]
    private MyLife myLife;

    // ステージ曲（GameMain の AudioSource）
    [SerializeField]
    private AudioSource bgmSource;

    // 障害物の段階ごとの曲、GameMain.beamState の順
    [SerializeField]
    private AudioClip[] bgmClips;

    private bool isMovable;
    private int startLife;
    private int bgmState = -1;

    public bool IsMovable
    {
        get { return isMovable; }
    }

    void Start()
    {
        // The lives before anything has happened are the lives the run began with.
        startLife = myLife.nokori_life;
    }

    public void StartPlayGame()
    {
        isMovable = true;
    }

    public void GameOver()
    {
        isMovable = false;
    }

    public void Continue()
    {
        isMovable = true;
        // Game over put its own clip on the music source, so the phase's clip is put back on
        // the next BgmChange.
        bgmState = -1;
    }

    public int CountOfDead()
    {
        return startLife - myLife.nokori_life;
    }

    public void BgmChange()
    {
        int state = GameMain.beamState;
        // A phase without a clip (the gaps between ranges) keeps the music that is playing.
        if (state == bgmState || state < 0 || state >= bgmClips.Length)
        {
            return;
        }
        bgmState = state;
        bgmSource.clip = bgmClips[state];
        bgmSource.loop = true;
        bgmSource.Play();
    }
}
