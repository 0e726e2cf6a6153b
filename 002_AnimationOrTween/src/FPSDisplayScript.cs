/*
 * Counts frames over one-second windows of level time and draws the last full count as a bold
 * centered label.
 */
using UnityEngine;

public class FPSDisplayScript : MonoBehaviour
{
    private float timeA;

    public int fps;
    public int lastFPS;

	// Use this for initialization
	void Start () 
    {
        timeA = Time.timeSinceLevelLoad;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Time.timeSinceLevelLoad - timeA <= 1)
        {
            fps++;
        }
        else
        {
            // The +1 counts the frame that closes the window, and the count restarts at zero for
            // the next one-second window.
            lastFPS = fps + 1;
            timeA = Time.timeSinceLevelLoad;
            fps = 0;
        }
	}

    void OnGUI()
    {
        GUIStyle style = new GUIStyle(GUI.skin.label);
        style.alignment = TextAnchor.MiddleCenter;
        style.fontStyle = FontStyle.Bold;
        style.fontSize = 30;

        GUI.Label(new Rect(300, 5, 400, 120), "FPS: " + lastFPS, style);
    }
}
