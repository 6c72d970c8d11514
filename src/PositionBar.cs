using UnityEngine;

/// <summary>
/// The progress bar: its marker shows how far the player is from the start line to the goal.
/// </summary>
public class PositionBar : MonoBehaviour
{
    [SerializeField]
    private Transform player;
    [SerializeField]
    private Transform startLine;
    [SerializeField]
    private Transform goalLine;

    // バーの上を動く印と、その両端
    [SerializeField]
    private RectTransform marker;
    [SerializeField]
    private RectTransform barBegin;
    [SerializeField]
    private RectTransform barEnd;

    private bool isPlaying;

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        // Progress runs along z; before the start line it is 0 and past the goal it is 1.
        float progress = (player.position.z - startLine.position.z) / (goalLine.position.z - startLine.position.z);
        progress = Mathf.Clamp(progress, 0f, 1f);
        marker.localPosition = Vector3.Lerp(barBegin.localPosition, barEnd.localPosition, progress);
    }

    public void Play()
    {
        isPlaying = true;
    }

    public void Goal()
    {
        isPlaying = false;
        marker.localPosition = barEnd.localPosition;
    }
}
