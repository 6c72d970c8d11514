/*
 * Plays the costume-change pose and voice on the character, and raises the shared flag that tells
 * CostumeChenge to swap the model. ChangePauseKind finds the object named Model, which is the name
 * CostumeChenge gives its costume, and then picks a trigger and a clip from
 * TouchCostumeButton.changePauseLot. CostumeChangeTiming plays the change sound and sets
 * isCostumeChangeTiming.
 */
using UnityEngine;

public class ChangePause : MonoBehaviour
{
    private GameObject kohaneObject;
    private Animator kohaneRoomAnimator;
    public GameObject voice;
    private AudioSource voiceAudioSource;
    public AudioClip[] voiceAudioClip;

    public GameObject changeSe;
    private AudioSource changeSeAudioSource;

    [SerializeField]
    private int num;

    /// <summary>
    /// 再生成して着替えるタイミングかどうか
    /// </summary>
    public static bool isCostumeChangeTiming = false;

    // Use this for initialization
    void Start()
    {

    }

    public void CostumeChangeTiming()
    {
        // Stays true until CostumeChenge.FixedUpdate swaps the model and resets it, so setting it
        // twice before then gives only one swap.
        isCostumeChangeTiming = true;
        changeSeAudioSource = changeSe.GetComponent<AudioSource>();
        changeSeAudioSource.Play();
    }

    public void ChangePauseKind()
    {
        voiceAudioSource = voice.GetComponent<AudioSource>();
        kohaneObject = GameObject.Find("Model");
        kohaneRoomAnimator = kohaneObject.GetComponent<Animator>();

        // Each case pairs a pose trigger with a clip, so voiceAudioClip needs at least three
        // entries; values outside 0 to 2 play nothing.
        switch (TouchCostumeButton.changePauseLot)
        {
            case 0:
                kohaneRoomAnimator.SetTrigger("change_pause01_trigger");
                voiceAudioSource.clip = voiceAudioClip[2];
                voiceAudioSource.Play();
                break;
            case 1:
                kohaneRoomAnimator.SetTrigger("change_pause02_trigger");
                voiceAudioSource.clip = voiceAudioClip[0];
                voiceAudioSource.PlayDelayed(0.5f);
                break;
            case 2:
                kohaneRoomAnimator.SetTrigger("change_pause03_trigger");
                voiceAudioSource.clip = voiceAudioClip[1];
                voiceAudioSource.Play();
                break;
            default:
                break;
        }
    }
}
