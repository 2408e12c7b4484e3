/*
 * Keeps a static debug text buffer: Log prefixes each message with "LOG: " and appends it, and
 * OnGUI draws the buffer in a label rect placed far outside the screen.
 */
using UnityEngine;

public class TestLog : MonoBehaviour {

    static int line1 = 0;
    static int line2 = 0;
    static string debugStrLog = string.Empty;
    static string debugStrError = string.Empty;
    static string debugStrPrint = string.Empty;
    static int MaxLine = 40;

    void OnGUI()
    {
        GUI.Label(new Rect(-10000,-10000,10,10), debugStrLog);
    }

    public static void Log(string str,bool newLine)
    {
      
        line1 ++;
        // With MaxLine 40 the buffer is cleared on every 20th call, before the append, so it then
        // holds only that message.
        if (line1 >= MaxLine / 2)
        {
            line1 = 0;
            debugStrLog = string.Empty;
        }
        str = "LOG: " + str;
        if (newLine)
            debugStrLog += "\n" + str;
        else
            debugStrLog += str;
    }


	public static void Log (string str)
	{
		Log (str, true);
	}
    public static void LogError(string str)
    {
        LogError(str, true);
    }

    public static void LogError(string str,bool newLine)
    {
    }

    public static void Print(object obj)
    {
        // A null obj throws here.
        Print(obj.ToString());
    }
	
	public static void Print (string str)
	{
		Print (str, true);
	}

    public static void Print(string str,bool newLine)
    {
    }
}
