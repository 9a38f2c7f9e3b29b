using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5F;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    private string text = string.Empty;

    void Start()
    {
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Sums instant FPS scaled by timeScale, so slow motion lowers the shown rate.
        accum += Time.timeScale / Time.deltaTime;

        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;

            string format = System.String.Format("{0:F2} FPS", fps);
            text = format;

            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }
    }

    void OnGUI()
    {
        // Edits the shared skin label style, so other GUI labels get centred, size-20 text too.
        GUIStyle guiStyle = GUI.skin.label;
        guiStyle.alignment = TextAnchor.UpperCenter;
        guiStyle.fontSize = 20;

        GUI.Label(
            new Rect(
            0
            ,Screen.height - 30
            ,Screen.width
            ,50)
            ,text);
    }
}
