/*
 * Shows a smoothed frame time and frame rate as a label in the top-left corner of the screen.
 */
using UnityEngine;

public class FPS_Display : MonoBehaviour
{
    private float deltaTime = 0;

    void Update()
    {
        // Moves 10% toward each new unscaled frame time, which damps sudden jumps.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();
        Rect rect = new Rect(0, 0, w, h * 2 / 50);
        style.alignment = TextAnchor.UpperLeft;
        // Uses integer math, so a 1080-pixel screen gives font size 21.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
