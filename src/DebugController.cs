/*
 * Keeps six static debug strings that any code can set through the static ShowDebugMsg methods,
 * and draws them with immediate-mode GUI on each OnGUI pass while the instance flag is on. The
 * first five slots are replaced on each call, while the sixth keeps growing. Because the strings
 * are static, every instance of the component shows the same text.
 */
using UnityEngine;

public class DebugController : MonoBehaviour
{
    bool _debug;

    static string debugMsg = string.Empty;
    static string debugMsg_1 = string.Empty;
    static string debugMsg_2 = string.Empty;
    static string debugMsg_3 = string.Empty;
    static string debugMsg_4 = string.Empty;
    static string debugMsg_5 = string.Empty;

    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
    }



    void Update()
    {
    }

    public void OpenCloseDebug(string _open)
    {
        // Only the exact, case-sensitive string false hides the panels; any other value, the empty
        // string included, shows them.
        if (_open == "false")
        {
            _debug = false;
        }
        else
            _debug = true;
    }



    public static void ShowDebugMsg(string msg)
    {
        debugMsg = msg;
    }

    public static void ShowDebugMsg_1(string msg)
    {
        debugMsg_1 = msg;
    }
    public static void ShowDebugMsg_2(string msg)
    {
        debugMsg_2 = msg;
    }
    public static void ShowDebugMsg_3(string msg)
    {
        debugMsg_3 = msg;
    }
    public static void ShowDebugMsg_4(string msg)
    {
        debugMsg_4 = msg;
    }
    public static void ShowDebugMsg_5(string msg)
    {
        // Appends with no separator, and nothing in this class clears it.
        debugMsg_5 += msg;
    }

    /// <summary>
    /// While debug is open, five 50 px panels are stacked from the top-left, and a large sixth
    /// panel holds the appended log.
    /// </summary>
    void OnGUI()
    {
        if (!_debug) return;
        GUI.TextArea(new Rect(0f, 0f, 250f, 50f), debugMsg);
        GUI.TextArea(new Rect(0f, 50f, 250f, 50f), debugMsg_1);
        GUI.TextArea(new Rect(0f, 100f, 250f, 50f), debugMsg_2);
        GUI.TextArea(new Rect(0f, 150f, 250f, 50f), debugMsg_3);
        GUI.TextArea(new Rect(0f, 200f, 250f, 50f), debugMsg_4);
        GUI.TextArea(new Rect(0f, 250f, 1500f, 1000f), debugMsg_5);
    }

}
