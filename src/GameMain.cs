/*
 * Runs one stage of a hopping game as a state machine. Start loads the selected stage number, and
 * Initialize puts play into PLAYINGSTANDBY. Outside callers then move it through GamePreStart
 * (PRE_PLAY), OnTriggerEnterStartLine (PLAYINGGAME), and finally Goal, GameOver or Continue.
 * Update drives the joystick and moving floors from the current state. FixedUpdate, on stage 30,
 * re-derives an obstacle phase from the player's z position, and during PLAYINGGAME moves the
 * obstacle groups of that phase. Goal totals time, life, combo and coin points, picks a rank from
 * the injected thresholds, merges the result into the saved record field by field and sends an
 * analytics event, as GameOver also does.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMain : MonoBehaviour
{
    /// <summary>
    /// Current phase of the stage. Update, FixedUpdate and the public entry points all branch on
    /// it, and Continue acts only when it is GAMEOVER.
    /// </summary>
    private GAME_STATE game_state_change;
public GoalDialog goalDialog;
public GameOverDialog gameover_board;
public HoppingJoypad joystick;
/// <summary>
/// The player whose local z position selects the obstacle phase on stage 30, and whose combo and
/// death counts feed the score and the rank.
/// </summary>
[SerializeField]
private PlayerControl playerControl;
public PositionBar positionBar;
[SerializeField]
private TimeValue timeValue;
[SerializeField]
private MyLife life;
[SerializeField]
private CoinDisplay coinDisplay;
// コンティニューをしたかどうか
private bool isUsedContinue;
// スタートラインに達したらくるメッセージ
[SerializeField]
private Animator reachStartLineMessage;

/// <summary>
/// Rank from the most recent goal. It is static so it can be read without a GameMain reference, and
/// ScoreSum writes it after the continue penalty has been applied.
/// </summary>
public static StagePlayRecord.Rank currentRank;

// コンティニューをした回数
private int countOfContinue;


    /// <summary>
    /// Overwritten in Start from SaveManager. Stage 30 enables the obstacle courses, and stage 0
    /// skips loading and saving records in ScoreSum.
    /// </summary>
    private int currentStageNumber = 1;

    [SerializeField]
    private StagePanelRoot StagePanelRoot;

    /// <summary>
    /// Score needed for each rank. It starts empty, so SetRankNeedScores must supply every rank
    /// from D to S before Goal runs, because the Dictionary indexer in ScoreSum throws
    /// KeyNotFoundException on a missing key.
    /// </summary>
    private Dictionary<StagePlayRecord.Rank, long> rankNeedScore = new Dictionary<StagePlayRecord.Rank, long>();
    /// <summary>
    /// For each rank, whether it can still be earned after the player has died; false means
    /// CountOfDead must be zero. Like the score table, it needs an entry for every rank D to S
    /// before Goal.
    /// </summary>
    private Dictionary<StagePlayRecord.Rank, bool> rankAllowDeath = new Dictionary<StagePlayRecord.Rank, bool>();

    // ゲームオーバー時になるBGM
    AudioSource audioSource;
    /// <summary>
    /// Clip played through this object's AudioSource when GameOver runs.
    /// </summary>
    public AudioClip audioClipBgm;



    //障害物
    public GameObject[] Beam1;
    /// <summary>
    /// Each BeamN array holds the individual obstacles that BeamMoveN moves. BeamNObj is their
    /// parent: Initialize activates it only on stage 30, and DestroyBeam (courses 1 to 4) or Goal
    /// (course 5) destroys it.
    /// </summary>
    public GameObject Beam1Obj;
    public GameObject[] Beam2;
    public GameObject Beam2Obj;
    public GameObject[] Beam3;
    public GameObject Beam3Obj;
    public GameObject[] Beam4;
    public GameObject Beam4Obj;
    public GameObject[] Beam5;
    public GameObject Beam5Obj;
    //ステージ曲ぶっまの段階
    public static int beamState;
    //障害物の配置
    Vector3[] Beam1Pos = new Vector3[]
        {
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
        };
    /// <summary>
    /// Each BeamNPos slot is overwritten in Initialize on stage 30 with the starting position of
    /// the obstacle at the same index, and BeamMoveN sends an obstacle back there when it leaves
    /// its range. The lengths 22, 22, 22, 88 and 66 must cover the counts Initialize copies: 14,
    /// 20, 7, 68 and 60.
    /// </summary>
    Vector3[] Beam2Pos = new Vector3[]
        {
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
        };
    Vector3[] Beam3Pos = new Vector3[]
        {
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
        };
    Vector3[] Beam4Pos = new Vector3[]
        {
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
        };
    Vector3[] Beam5Pos = new Vector3[]
        {
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),new Vector3(0, 0, 0),new Vector3(0, 0, 0),
        };
    //得点とライフの配置
    int[] ScoreLifeTable = new int[] { 0, 1000, 5000, 8000, 15000, 30000 };

    /// <summary>
    /// Latches true once Beam2[0] passes below z -241.5, releasing obstacles 10 to 19 in BeamMove2.
    /// It stays true until PRE_PLAY or Initialize clears it.
    /// </summary>
    private bool isBeam2Start;

    //障害物の動きフラグ
    bool[] isBeam1Start = new bool[3];
    /// <summary>
    /// Only entries 0 and 1 are read: entry 0 releases Beam4 obstacles 17 to 33, and entry 1
    /// releases 34 to 50.
    /// </summary>
    bool[] isBeam4Start = new bool[6];
    /// <summary>
    /// Release flags for the three later subgroups of Beam5, set in a fixed order at the end of
    /// BeamMove5.
    /// </summary>
    bool[] isBeam5Start = new bool[3];
    //障害物の移動数
    Vector3 beam1Speed = new Vector3(0, 0, 0);
    /// <summary>
    /// These values are the displacement added to localPosition on each FixedUpdate call while a
    /// phase runs. They are zero until Initialize assigns them, so nothing moves before it has run.
    /// </summary>
    Vector3 beam2_0Speed = new Vector3(0, 0, 0);
    Vector3 beam2_1Speed = new Vector3(0, 0, 0);
    Vector3 beam3Speed = new Vector3(0, 0, 0);
    Vector3 beam4_0Speed = new Vector3(0, 0, 0);
    Vector3 beam4_1Speed = new Vector3(0, 0, 0);
    Vector3 beam5_0Speed = new Vector3(0, 0, 0);
    Vector3 beam5_1Speed = new Vector3(0, 0, 0);
    Vector3 beam5_2Speed = new Vector3(0, 0, 0);

    /// <summary>
    /// Looked up by type in Initialize and hidden when the goal is reached.
    /// </summary>
    MaxComboCount maxComboCount;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // The stage number must be known before Initialize, because Initialize uses it to decide
        // whether the obstacle courses exist and whether to record their start positions.
        currentStageNumber = SaveManager.loadSelectedStageNumber();
        isUsedContinue = false;
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so each case repeats its calls for as long as the state lasts, not
        // just once on entry.
        switch (game_state_change)
        {
            case GAME_STATE.PLAYINGSTANDBY:
                {
                    // Keeps both moving floors stopped and the joystick hidden every frame until
                    // GamePreStart changes the state.
                    PanelFloorMove.FloorMoveEnd();
                    PanelFloorMove2.FloorMove2End();
                    joystick.Hide();
                } break;
            case GAME_STATE.PRE_PLAY:
                {
                    // Clears the release flags on every frame of PRE_PLAY, so each obstacle group
                    // begins its stagger afresh when play actually starts.
                    isBeam1Start[0] = false;
                    isBeam1Start[1] = false;
                    isBeam1Start[2] = false;
                    isBeam2Start = false;
                    isBeam4Start[0] = false;
                    isBeam4Start[1] = false;
                    isBeam5Start[0] = false;
                    isBeam5Start[1] = false;
                    isBeam5Start[2] = false;
                    joystick.AnywhereJoystick();
                    joystick.Move();
                    PanelFloorMove.FloorMoveStart();
                    PanelFloorMove2.FloorMove2Start();
                } break;
            case GAME_STATE.PLAYINGGAME:
                {
                    joystick.AnywhereJoystick();
                    joystick.Move();
                } break;
            case GAME_STATE.GAMEOVER:
                {
                    joystick.Hide();
                } break;
            case GAME_STATE.GOAL:
                {
                    joystick.Hide();
                } break;
            default: break;
        }
    }

    /// <summary>
    /// 障害物を動かす
    /// </summary>
    void FixedUpdate()
    {
        // The phase is re-derived on every physics step from the player's position, whatever the
        // game state, so floor starts and stops here can happen even outside PLAYINGGAME.
        if (currentStageNumber == 30)
        {
            //ステージ移動の段階
            BeamStateChange();
        }
        //障害物の動き
        if (game_state_change == GAME_STATE.PLAYINGGAME)
        {
            // Only phases 0 to 4 move anything. Phase 5, which lies between zones, matches no case
            // and pauses every obstacle group.
            switch (beamState)
            {
                case 0: BeamMove1(); break;
                case 1: BeamMove2(); break;
                case 2: BeamMove3(); break;
                case 3: BeamMove4(); break;
                case 4: BeamMove5(); break;
                default: break;
            }

            // BgmChange is called on every physics step of play, not only when the phase changes.
            playerControl.BgmChange();
        }
    }

    /// <summary>
    /// ステージ移動の段階関数
    /// </summary>
    void BeamStateChange()
    {
        // Zones are ranges of the player's local z with exclusive bounds. For example, z = -280
        // lies in (-301.5, -262.5) and gives phase 1, so BeamMove2 runs. The gaps between the
        // ranges fall through to the final else branch.
        if (this.playerControl.transform.localPosition.z < -387)
        {
            PanelFloorMove.FloorMoveStart();
            PanelFloorMove2.FloorMove2Start();
            beamState = 0;
        }
        else if (this.playerControl.transform.localPosition.z > -301.5f && this.playerControl.transform.localPosition.z < -262.5f)
        {
            PanelFloorMove.FloorMoveStart();
            PanelFloorMove2.FloorMove2Start();
            beamState = 1;
        }
        else if (this.playerControl.transform.localPosition.z > -258f && this.playerControl.transform.localPosition.z < -205.5f)
        {
            PanelFloorMove.FloorMoveStart();
            PanelFloorMove2.FloorMove2Start();
            beamState = 2;
        }
        else if (this.playerControl.transform.localPosition.z > -189f && this.playerControl.transform.localPosition.z < -132f)
        {
            PanelFloorMove.FloorMoveStart();
            PanelFloorMove2.FloorMove2Start();
            beamState = 3;
        }
        else if (this.playerControl.transform.localPosition.z > -73.5f && this.playerControl.transform.localPosition.z < 0)
        {
            // In the last zone the first four courses are destroyed and both floors stopped. This
            // branch repeats on every step while the player stays inside the zone.
            DestroyBeam();
            PanelFloorMove.FloorMoveEnd();
            PanelFloorMove2.FloorMove2End();
            beamState = 4;
        }
        else
        {
            // Outside every zone the phase is 5, which FixedUpdate ignores, so the obstacles
            // freeze in place.
            beamState = 5;
        }
    }

    /// <summary>
    /// Beam5Obj is left alone here because phase 4, the zone that calls this, still moves course 5;
    /// Goal destroys it instead.
    /// </summary>
    void DestroyBeam()
    {
        Destroy(Beam1Obj);
        Destroy(Beam2Obj);
        Destroy(Beam3Obj);
        Destroy(Beam4Obj);
    }

    /// <summary>
    /// 障害物の動き
    /// </summary>
    void BeamMove1()
    {
        // Even obstacles 0, 2, 4 and 6 always move, 0.07 toward -z per step. When one passes below
        // -328.5 it jumps back to its recorded start, so it loops; a start already below that
        // bound would snap back on every step.
        for (int i = 0; i < 7; i += 2)
        {
            Beam1[i].transform.localPosition += beam1Speed;

            if (Beam1[i].transform.localPosition.z < -328.5f)
            {
                Beam1[i].transform.localPosition = Beam1Pos[i];
            }
        }

        // Odd obstacles 1, 3 and 5 join only after flag 0 has latched.
        if (isBeam1Start[0] == true)
        {
            for (int i = 1; i < 7; i += 2)
            {
                Beam1[i].transform.localPosition += beam1Speed;
                if (Beam1[i].transform.localPosition.z < -328.5f)
                {
                    Beam1[i].transform.localPosition = Beam1Pos[i];
                }
            }
        }

        // Obstacles 7, 9, 11 and 13, released by flag 1.
        if (isBeam1Start[1] == true)
        {
            for (int i = 7; i < 14; i += 2)
            {
                Beam1[i].transform.localPosition += beam1Speed;
                if (Beam1[i].transform.localPosition.z < -328.5f)
                {
                    Beam1[i].transform.localPosition = Beam1Pos[i];
                }
            }
        }

        // Obstacles 8, 10 and 12, released by flag 2.
        if (isBeam1Start[2] == true)
        {
            for (int i = 8; i < 14; i += 2)
            {
                Beam1[i].transform.localPosition += beam1Speed;
                if (Beam1[i].transform.localPosition.z < -328.5f)
                {
                    Beam1[i].transform.localPosition = Beam1Pos[i];
                }
            }
        }

        // The flags form a chain. Obstacle 0 passing -316.5 sets flag 0, which starts obstacle 1.
        // Obstacle 1 passing -318 sets flag 1, which starts obstacle 7. Obstacle 7 passing -316.5
        // sets flag 2. The groups therefore always start in this order, and because the flags are
        // checked after moving, a newly released group first moves on the next step.
        if (Beam1[0].transform.localPosition.z < -316.5f)
        {
            isBeam1Start[0] = true;
        }
        if (Beam1[1].transform.localPosition.z < -318f)
        {
            isBeam1Start[1] = true;
        }
        if (Beam1[7].transform.localPosition.z < -316.5f)
        {
            isBeam1Start[2] = true;
        }
    }

    void BeamMove2()
    {
        // Even obstacles travel toward -z and wrap below -249, while odd ones travel toward +z and
        // wrap above -232.5. This makes two opposing streams between those bounds, each returning
        // to its recorded start.
        for (int i = 0; i < 10; i += 2)
        {
            Beam2[i].transform.localPosition += beam2_0Speed;

            if (Beam2[i].transform.localPosition.z < -249f)
            {
                Beam2[i].transform.localPosition = Beam2Pos[i];
            }
        }

        for (int i = 1; i < 10; i += 2)
        {
            Beam2[i].transform.localPosition += beam2_1Speed;
            if (Beam2[i].transform.localPosition.z > -232.5f)
            {
                Beam2[i].transform.localPosition = Beam2Pos[i];
            }
        }

        // Obstacles 10 to 19 repeat the same even/odd pattern once obstacle 0 has gone below
        // -241.5.
        if (isBeam2Start == true)
        {
            for (int i = 11; i < 20; i += 2)
            {
                Beam2[i].transform.localPosition += beam2_1Speed;
                if (Beam2[i].transform.localPosition.z > -232.5f)
                {
                    Beam2[i].transform.localPosition = Beam2Pos[i];
                }
            }
            for (int i = 10; i < 20; i += 2)
            {
                Beam2[i].transform.localPosition += beam2_0Speed;
                if (Beam2[i].transform.localPosition.z < -249f)
                {
                    Beam2[i].transform.localPosition = Beam2Pos[i];
                }
            }
        }

        if (Beam2[0].transform.localPosition.z < -241.5f)
        {
            isBeam2Start = true;
        }
    }

    void BeamMove3()
    {
        // These obstacles are deactivated instead of reset when they pass -204, so this course
        // plays only once. Their positions keep advancing on every step even while they are
        // inactive.
        for (int i = 0; i < 7; i++)
        {
            Beam3[i].transform.localPosition += beam3Speed;

            if (Beam3[i].transform.localPosition.z < -204f)
            {
                Beam3[i].SetActive(false);
            }
        }
    }

    void BeamMove4()
    {
        // Obstacles 0 to 8 move toward -z and wrap below -133.5; obstacles 9 to 16 move toward +z
        // and wrap above -103.5.
        for (int i = 0; i < 9; i++)
        {
            Beam4[i].transform.localPosition += beam4_0Speed;

            if (Beam4[i].transform.localPosition.z < -133.5f)
            {
                Beam4[i].transform.localPosition = Beam4Pos[i];
            }
        }

        for (int i = 9; i < 17; i++)
        {
            Beam4[i].transform.localPosition += beam4_1Speed;

            if (Beam4[i].transform.localPosition.z > -103.5f)
            {
                Beam4[i].transform.localPosition = Beam4Pos[i];
            }
        }

        // Obstacles 51 to 67 are only checked and reset here; this method adds no movement to
        // them. Obstacles 51 to 59 return to their start when x exceeds 33, and 60 to 67 when x
        // drops below 3.
        for (int i = 51; i < 60; i++)
        {
            if (Beam4[i].transform.localPosition.x > 33f)
            {
                Beam4[i].transform.localPosition = Beam4Pos[i];
            }
        }

        for (int i = 60; i < 68; i++)
        {
            if (Beam4[i].transform.localPosition.x < 3f)
            {
                Beam4[i].transform.localPosition = Beam4Pos[i];
            }
        }

        // Obstacles 17 to 33 repeat the first two groups' directions and bounds once Beam4[0] has
        // passed below -112.5.
        if (isBeam4Start[0] == true)
        {
            for (int i = 17; i < 26; i++)
            {
                Beam4[i].transform.localPosition += beam4_0Speed;

                if (Beam4[i].transform.localPosition.z < -133.5f)
                {
                    Beam4[i].transform.localPosition = Beam4Pos[i];
                }
            }

            for (int i = 26; i < 34; i++)
            {
                Beam4[i].transform.localPosition += beam4_1Speed;

                if (Beam4[i].transform.localPosition.z > -103.5f)
                {
                    Beam4[i].transform.localPosition = Beam4Pos[i];
                }
            }
        }

        // Released when Beam4[17], which moves only after flag 0, passes -112.5, so this group
        // always starts after the previous one.
        if (isBeam4Start[1] == true)
        {
            for (int i = 34; i < 44; i++)
            {
                Beam4[i].transform.localPosition += beam4_0Speed;

                if (Beam4[i].transform.localPosition.z < -133.5f)
                {
                    Beam4[i].transform.localPosition = Beam4Pos[i];
                }
            }

            for (int i = 44; i < 51; i++)
            {
                Beam4[i].transform.localPosition += beam4_1Speed;

                if (Beam4[i].transform.localPosition.z > -103.5f)
                {
                    Beam4[i].transform.localPosition = Beam4Pos[i];
                }
            }
        }

        if (Beam4[0].transform.localPosition.z < -112.5f)
        {
            isBeam4Start[0] = true;
        }
        if (Beam4[17].transform.localPosition.z < -112.5f)
        {
            isBeam4Start[1] = true;
        }
    }

    void BeamMove5()
    {
        // Indices 0 to 24 are split into two interleaved sets that together cover every index. The
        // twelve listed here move from the start, and the other thirteen join after flag 0. All
        // move 0.2 toward -z per step and wrap below -63.5.
        for (int i = 0; i < 25; i++)
        {
            if (i == 0 ||
                i == 3 ||
                i == 5 ||
                i == 7 ||
                i == 9 ||
                i == 12 ||
                i == 13 ||
                i == 15 ||
                i == 18 ||
                i == 19 ||
                i == 22 ||
                i == 24)
            {
                Beam5[i].transform.localPosition += beam5_0Speed;

                if (Beam5[i].transform.localPosition.z < -63.5f)
                {
                    Beam5[i].transform.localPosition = Beam5Pos[i];
                }
            }
            if (isBeam5Start[0] == true)
            {
                if (i == 1 ||
                    i == 2 ||
                    i == 4 ||
                    i == 6 ||
                    i == 8 ||
                    i == 10 ||
                    i == 11 ||
                    i == 14 ||
                    i == 16 ||
                    i == 17 ||
                    i == 20 ||
                    i == 21 ||
                    i == 23)
                {
                    Beam5[i].transform.localPosition += beam5_0Speed;

                    if (Beam5[i].transform.localPosition.z < -63.5f)
                    {
                        Beam5[i].transform.localPosition = Beam5Pos[i];
                    }
                }
            }
        }

        // Indices 35 to 59 use the same split shifted by 35: the first set is released by flag 1
        // and the second by flag 2. Indices 30 to 34 are not touched by this method.
        for (int i = 35; i < 60; i++)
        {
            if (isBeam5Start[1] == true)
            {
                if (i == 35 ||
                    i == 38 ||
                    i == 40 ||
                    i == 42 ||
                    i == 44 ||
                    i == 47 ||
                    i == 48 ||
                    i == 50 ||
                    i == 53 ||
                    i == 54 ||
                    i == 57 ||
                    i == 59)
                {
                    Beam5[i].transform.localPosition += beam5_0Speed;

                    if (Beam5[i].transform.localPosition.z < -63.5f)
                    {
                        Beam5[i].transform.localPosition = Beam5Pos[i];
                    }
                }
            }
            if (isBeam5Start[2] == true)
            {
                if (i == 36 ||
                    i == 37 ||
                    i == 39 ||
                    i == 41 ||
                    i == 43 ||
                    i == 45 ||
                    i == 46 ||
                    i == 49 ||
                    i == 51 ||
                    i == 52 ||
                    i == 55 ||
                    i == 56 ||
                    i == 58)
                {
                    Beam5[i].transform.localPosition += beam5_0Speed;

                    if (Beam5[i].transform.localPosition.z < -63.5f)
                    {
                        Beam5[i].transform.localPosition = Beam5Pos[i];
                    }
                }
            }
        }

        // Obstacles 25 to 29 move diagonally, +0.07 in x and -0.07 in z per step, and return to
        // their start once z drops below -58.
        for (int i = 25; i < 30; i++)
        {
            Beam5[i].transform.localPosition += beam5_1Speed;

            if (Beam5[i].transform.localPosition.z < -58f)
            {
                Beam5[i].transform.localPosition = Beam5Pos[i];
            }
        }

        // Flag 0 is set by Beam5[0] passing -13.5. Flag 1 is set by Beam5[1], which moves only
        // after flag 0. Flag 2 is set by Beam5[35], which moves only after flag 1. The subgroups
        // therefore start strictly in order.
        if (Beam5[0].transform.localPosition.z < -13.5f)
        {
            isBeam5Start[0] = true;
        }
        if (Beam5[1].transform.localPosition.z < -23f)
        {
            isBeam5Start[1] = true;
        }
        if (Beam5[35].transform.localPosition.z < -13.5f)
        {
            isBeam5Start[2] = true;
        }
    }

    void Initialize()
    {
        // Starting in PLAYINGSTANDBY keeps the floors stopped and the joystick hidden until
        // GamePreStart is called.
        game_state_change = GAME_STATE.PLAYINGSTANDBY;

        maxComboCount = FindObjectOfType<MaxComboCount>();
        gameover_board.Hide();
        isBeam1Start[0] = false;
        isBeam1Start[1] = false;
        isBeam1Start[2] = false;
        isBeam2Start = false;
        isBeam4Start[0] = false;
        isBeam4Start[1] = false;
        isBeam5Start[0] = false;
        isBeam5Start[1] = false;
        isBeam5Start[2] = false;
        // Speeds are per physics step. At 0.07 per step an obstacle needs about 143 steps to cover
        // 10 units; course 5's 0.2 covers the same distance in 50 steps.
        beam1Speed = new Vector3(0, 0, -0.07f);
        beam2_0Speed = new Vector3(0, 0, -0.07f);
        beam2_1Speed = new Vector3(0, 0, 0.07f);
        beam3Speed = new Vector3(0, 0, -0.1f);
        beam4_0Speed = new Vector3(0, 0, -0.07f);
        beam4_1Speed = new Vector3(0, 0, 0.07f);
        beam5_0Speed = new Vector3(0, 0, -0.2f);
        beam5_1Speed = new Vector3(0.07f, 0, -0.07f);
        beam5_2Speed = new Vector3(-0.07f, 0, -0.07f);
        // On stage 30 the scene positions are copied as the wrap-around targets. The loops read
        // indices up to 13, 19, 6, 67 and 59, so the inspector-assigned Beam arrays must be at
        // least that long.
        if (currentStageNumber == 30)
        {
            Beam1Obj.SetActive(true);
            Beam2Obj.SetActive(true);
            Beam3Obj.SetActive(true);
            Beam4Obj.SetActive(true);
            Beam5Obj.SetActive(true);

            for (int i = 0; i < 14; i++)
            {
                Beam1Pos[i] = Beam1[i].transform.localPosition;
            }
            for (int i = 0; i < 20; i++)
            {
                Beam2Pos[i] = Beam2[i].transform.localPosition;
            }
            for (int i = 0; i < 7; i++)
            {
                Beam3Pos[i] = Beam3[i].transform.localPosition;
            }
            for (int i = 0; i < 68; i++)
            {
                Beam4Pos[i] = Beam4[i].transform.localPosition;
            }
            for (int i = 0; i < 60; i++)
            {
                Beam5Pos[i] = Beam5[i].transform.localPosition;
            }
        }
        else
        {
            // On every other stage all five courses are hidden and no start positions are
            // recorded.
            Beam1Obj.SetActive(false);
            Beam2Obj.SetActive(false);
            Beam3Obj.SetActive(false);
            Beam4Obj.SetActive(false);
            Beam5Obj.SetActive(false);
        }
    }

    void GameStandby()
    {
        // Polls the Space key and switches straight to PLAYINGGAME, skipping PRE_PLAY and never
        // starting the timer.
        if (Input.GetKey(KeyCode.Space))
        {
            game_state_change = GAME_STATE.PLAYINGGAME;
        }
    }

    /// <summary>
    /// ゲームをスタートした際のぷれに移行前の処理
    /// </summary>
    public void GamePreStart()
    {
        // PRE_PLAY is the only state in which OnTriggerEnterStartLine does anything, and Update
        // starts the floors and clears the obstacle flags while in it.
        this.game_state_change = GAME_STATE.PRE_PLAY;
        this.playerControl.StartPlayGame();
        this.positionBar.Play();
    }

    public void OnTriggerEnterStartLine()
    {
        if (this.game_state_change == GAME_STATE.PRE_PLAY)
        {
            // GameStart leaves PRE_PLAY, so any later start-line triggers are ignored.
            GameStart();
            this.reachStartLineMessage.Play("Show");
        }
    }

    void GameStart()
    {
        // StartPlayGame and positionBar.Play run again here, even though GamePreStart has already
        // called both; this call also starts the timer.
        this.game_state_change = GAME_STATE.PLAYINGGAME;
        playerControl.StartPlayGame();
        // 時間計測を開始させる
        timeValue.StartGame();
        this.positionBar.Play();
    }

    /// <summary>
    /// ゴールに着いたら呼ばれる
    /// </summary>
    public void Goal()
    {
        // Setting GOAL first stops obstacle movement in FixedUpdate and hides the joystick in
        // Update.
        this.game_state_change = GAME_STATE.GOAL;
        Destroy(Beam5Obj);
        //ステージ毎の移動床を扱うライトパネルのアニメーション
        if (StagePanelRoot != null && currentStageNumber != 30)
        {
            // Skipped on stage 30, which uses the obstacle courses instead.
            StagePanelRoot.OnGoal();
        }
        maxComboCount.Hide();
        goalDialog.Show();
        timeValue.Stop();

        positionBar.Goal();

        //保存してある最高記録とこのゲームでの記録を比べて良かったほうを保存する
        ScoreSum();

        {
            // SceneHopping is optional on this object; without it nothing further happens.
            var sceneHopping = GetComponent<SceneHopping>();
            if (sceneHopping != null)
            {
                sceneHopping.OnGoal();
            }
        }
    }

    /// <summary>
    /// ゴールに着くときに呼ばれる
    /// </summary>
    public void OnEnterGoalArea()
    {
        // Stops the timer as soon as the goal area is entered, which fixes leftTime before Goal
        // scores it. Goal stops the timer again.
        timeValue.Stop();
    }

    public void SceneReset()
    {
        gameover_board.Hide();
    }

    public void GameOver()
    {
        this.game_state_change = GAME_STATE.GAMEOVER;

        // The AudioSource is fetched from this object on every game over, so the component must be
        // present.
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = audioClipBgm;
        audioSource.Play();
        audioSource.loop = false;

        this.gameover_board.Show();
        playerControl.GameOver();
        timeValue.Stop();

        // Reports the run as it stood at game over, including the continues used so far.
        SendAnalyticsDataAtGameOver(this.currentStageNumber,
            this.life.nokori_life,
            this.timeValue.march_time,
            this.playerControl.longestCombo,
            this.coinDisplay.coin,
            countOfContinue
            );
    }

    /// <summary>
    /// ゴールに着いたときの処理
    /// </summary>
    void ScoreSum()
    {
        //タイム
        float time = timeValue.leftTime;
        // Whole seconds left are worth 1000 each; for example, leftTime 12.3 rounds to 12 and
        // gives 12000.
        int timePoint = Mathf.RoundToInt(time) * 1000;
        goalDialog.SetTime(time, timePoint);
        //残機
        int life = this.life.nokori_life;
        // ScoreLifeTable maps remaining lives 0 to 5 to a bonus; for example, 3 lives give 8000. A
        // count above 5 would throw IndexOutOfRangeException.
        var lifePoint = this.ScoreLifeTable[life];
        goalDialog.SetLife(life, lifePoint);
        //コンボ
        int maxCombo = playerControl.longestCombo;
        // Combo and coin points come from the Score object found in the scene, looked up once for
        // each value.
        int comboPoint = Object.FindObjectOfType<Score>().now_score_combo;
        int coinPoint = Object.FindObjectOfType<Score>().now_score_coin;
        goalDialog.SetCombo(maxCombo, comboPoint);

        //合計スコア

        int sumScore = timePoint;
        // Each term is added only if it fits without passing int.MaxValue; an overflowing term is
        // dropped entirely rather than clamped. For example, 12000 + 8000 gives 20000 before the
        // combo is added.
        if (lifePoint <= int.MaxValue - sumScore)
        {
            sumScore += lifePoint;
        }
        if (comboPoint <= int.MaxValue - sumScore)
        {
            sumScore += comboPoint;
        }
        if (coinPoint <= int.MaxValue - sumScore)
        {
            sumScore += coinPoint;
        }
        goalDialog.SetTotalScore(sumScore);

        //ランク
        var currentRank = StagePlayRecord.Rank.D;
        // Ranks are tested from D up to S, and each success overwrites the last, so the highest
        // rank that qualifies wins even if a lower one failed. For example, with C at 10000, B at
        // 20000 allowing deaths and A at 30000, a total of 25000 gives B.
        if (sumScore >= this.rankNeedScore[StagePlayRecord.Rank.D])
        {
            if (this.rankAllowDeath[StagePlayRecord.Rank.D] || this.playerControl.CountOfDead() == 0)
            {
                currentRank = StagePlayRecord.Rank.D;
            }
        }
        if (sumScore >= this.rankNeedScore[StagePlayRecord.Rank.C])
        {
            if (this.rankAllowDeath[StagePlayRecord.Rank.C] || this.playerControl.CountOfDead() == 0)
            {
                currentRank = StagePlayRecord.Rank.C;
            }
        }
        if (sumScore >= this.rankNeedScore[StagePlayRecord.Rank.B])
        {
            if (this.rankAllowDeath[StagePlayRecord.Rank.B] || this.playerControl.CountOfDead() == 0)
            {
                currentRank = StagePlayRecord.Rank.B;
            }
        }
        if (sumScore >= this.rankNeedScore[StagePlayRecord.Rank.A])
        {
            if (this.rankAllowDeath[StagePlayRecord.Rank.A] || this.playerControl.CountOfDead() == 0)
            {
                currentRank = StagePlayRecord.Rank.A;
            }
        }
        // S additionally requires that no continue was used.
        if (sumScore >= this.rankNeedScore[StagePlayRecord.Rank.S])
        {
            if (this.rankAllowDeath[StagePlayRecord.Rank.S] || this.playerControl.CountOfDead() == 0)
            {
                if (!this.isUsedContinue)
                {
                    currentRank = StagePlayRecord.Rank.S;
                }
            }
        }
        // Any continue forces D, overriding every rank chosen above.
        if (this.isUsedContinue)
        {
            currentRank = StagePlayRecord.Rank.D;
        }
        this.goalDialog.SetRank(StagePlayRecord.Rank2String(currentRank));
        GameMain.currentRank = currentRank;

        var record = new StagePlayRecord();
        record.combo = this.playerControl.longestCombo;
        record.life = life;
        record.rank = currentRank;
        record.time = this.timeValue.march_time;
        record.totalScore = sumScore;
        // Stage 0 skips loading, saving and adding coins. The new-record flag needs a strictly
        // greater total than the saved one.
        if (this.currentStageNumber != 0)
        {
            StagePlayRecord prevRecord = SaveManager.loadStageRecord(this.currentStageNumber);
            this.goalDialog.SetNewRecord(record.totalScore > prevRecord.totalScore);

            // Each field is merged on its own, so the saved record can combine bests from
            // different runs.
            record.combo = record.combo > prevRecord.combo ? record.combo : prevRecord.combo;
            record.life = record.life > prevRecord.life ? record.life : prevRecord.life;
            // Ranks are compared by their enum value, and the higher value is kept.
            record.rank = record.rank > prevRecord.rank ? record.rank : prevRecord.rank;
            // The lower time wins, but a saved time of zero or less counts as no time recorded, so
            // this run's time is taken.
            record.time = (record.time < prevRecord.time || prevRecord.time <= 0) ? record.time : prevRecord.time;
            record.totalScore = record.totalScore > prevRecord.totalScore ? record.totalScore : prevRecord.totalScore;

            SaveManager.saveStageRecord(this.currentStageNumber, record);
            SaveManager.addCoinCount(coinDisplay.coin);
        }

        // hiScore receives the merged best total, which is just this run's total on stage 0.
        SendAnalyticsDataAtGoal(this.currentStageNumber,
            life,
            this.timeValue.march_time,
            maxCombo,
            sumScore,
            this.coinDisplay.coin,
            this.playerControl.CountOfDead(),
            this.countOfContinue,
            record.totalScore
            );
    }

    /// <summary>
    /// コンティニュー
    /// </summary>
    public void Continue()
    {
        // Only a game-over state can be continued; calls in any other state do nothing.
        if (this.game_state_change != GAME_STATE.GAMEOVER)
        {
            return;
        }
        this.gameover_board.Hide();
        this.game_state_change = GAME_STATE.PLAYINGGAME;
        this.timeValue.Continue();
        this.playerControl.Continue();
        // Marks the run so ScoreSum forces rank D at the goal.
        this.isUsedContinue = true;
        // The counter stops at int.MaxValue instead of wrapping to a negative value.
        if (this.countOfContinue < int.MaxValue)
        {
            this.countOfContinue++;
        }
    }
    /// <summary>
    /// Keeps the caller's dictionary itself, so later changes the caller makes to it affect the
    /// next ranking.
    /// </summary>
    public void SetRankNeedScores(Dictionary<StagePlayRecord.Rank, long> rankNeedScore)
    {
        this.rankNeedScore = rankNeedScore;
    }

    /// <summary>
    /// Also stores the caller's dictionary by reference; it must contain all five ranks before
    /// Goal.
    /// </summary>
    public void SetRankAllowDeath(Dictionary<StagePlayRecord.Rank, bool> rankAllowDeath)
    {
        this.rankAllowDeath = rankAllowDeath;
    }

    /// <summary>
    /// Sends a Unity Analytics custom event with one parameter for each argument, using the
    /// space-separated keys exactly as written.
    /// </summary>
    private void SendAnalyticsDataAtGoal(
        int stageNumber,
        int leftoverLife,
        float elapsedTime, 
        int longestCombo,
        int totalScore,
        int gotCoin,
        int lostLife,
        int continueCount,
        int hiScore
        )
    {
        string eventName = "kohanechan.goal";
        var eventParams = new Dictionary<string, object>();
        eventParams["stage number"] = stageNumber;
        eventParams["leftover life"] = leftoverLife;
        eventParams["elapsed time"] = elapsedTime;
        eventParams["longest combo"] = longestCombo;
        eventParams["total score"] = totalScore;
        eventParams["got coin"] = gotCoin;
        eventParams["lost life"] = lostLife;
        eventParams["continue count"] = continueCount;
        eventParams["hi score"] = hiScore;
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParams);
    }

    /// <summary>
    /// Same as the goal event, but without total score, lost life or best score.
    /// </summary>
    private void SendAnalyticsDataAtGameOver(
        int stageNumber,
        int leftoverLife,
        float elapsedTime,
        int longestCombo,
        int gotCoin,
        int continueCount
        )
    {
        string eventName = "kohanechan.gameover";
        var eventParams = new Dictionary<string, object>();
        eventParams["stage number"] = stageNumber;
        eventParams["leftover life"] = leftoverLife;
        eventParams["elapsed time"] = elapsedTime;
        eventParams["longest combo"] = longestCombo;
        eventParams["got coin"] = gotCoin;
        eventParams["continue count"] = continueCount;
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParams);
    }
}
