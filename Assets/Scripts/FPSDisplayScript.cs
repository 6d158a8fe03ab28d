/*
 * Counts frames inside each one-second window of Time.time and publishes the total in lastFPS,
 * which OnGUI draws; DontDestroyOnLoad keeps the counter alive across scene loads.
 */
using UnityEngine;

public class FPSDisplayScript : MonoBehaviour
{
    private float timeA;

    public int fps;
    public int lastFPS;
    public GUIStyle textStyle;

    // Use this for initialization
    void Start()
    {
        timeA = Time.time;

        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - timeA <= 1)
        {
            fps++;
        }
        else
        {
            // The +1 counts the frame that closes the window, which is not added to fps.
            lastFPS = fps + 1;
            timeA = Time.time;
            fps = 0;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(450, 5, 30, 30), string.Empty + lastFPS, textStyle);
    }

}
