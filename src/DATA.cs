/*
 * Keeps game-wide options and flags in static fields, so other scripts such as Finish and the GUI
 * button scripts can read them without holding a reference, and keeps its own object alive across
 * scene loads. Start fills the options from PlayerPrefs and writes defaults for any that are
 * unset. getData is a coroutine that downloads a comma-separated text and copies its first two
 * fields into adVar and adPct. screenShot saves numbered screen captures.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DATA : MonoBehaviour
{
    [System.NonSerialized]
    public static bool optMusicOn;
    [System.NonSerialized]
    public static int optSteerRate;
    [System.NonSerialized]
    public static int optSteerReturn;
    [System.NonSerialized]
    public static int optControlType;
    [System.NonSerialized]
    public static int optSteerPos;
    public int sccount;
    private string url = "http://ads.example/TTR1.txt";
    [System.NonSerialized]
    public static string adVar;
    [System.NonSerialized]
    public static int adPct;
    [System.NonSerialized]
    public static bool flagGumb;
    public int gSeed;
    [System.NonSerialized]
    public static string levelToLoad = "a";
    [System.NonSerialized]
    public static int lvlPop = 3;

    public virtual void Awake()
    {
        // Without this the object, and the coroutine or counter it holds, would be destroyed when
        // the next scene loads.
        UnityEngine.Object.DontDestroyOnLoad(transform.gameObject);
    }

    public virtual void Start()
    {
        // Assigned on every start and never read from PlayerPrefs, so the steering layout does not
        // persist.
        optSteerPos = 1;
        // GetInt returns 0 for a missing key, so 0 is treated as "never saved". On first run the
        // steer rate default of 2 and control type 1 are written together.
        if (PlayerPrefs.GetInt("optSteerRate") == 0)
        {
            PlayerPrefs.SetInt("optSteerRate", 2);
            optSteerRate = 2;
            optControlType = 1;
            PlayerPrefs.SetInt("optControlType", 1);
        }
        else
        {
            optSteerRate = PlayerPrefs.GetInt("optSteerRate");
        }
        if (PlayerPrefs.GetInt("optSteerReturn") == 0)
        {
            PlayerPrefs.SetInt("optSteerReturn", 2);
            optSteerReturn = 2;
        }
        else
        {
            optSteerReturn = PlayerPrefs.GetInt("optSteerReturn");
        }
        // Music is stored inverted: 0 (or a missing key) means on, and any other value means off.
        if (PlayerPrefs.GetInt("optMusicOn") == 0)
            optMusicOn = true;
        else
            optMusicOn = false;
        // Any nonzero stored value maps to 1, so optControlType is only ever 0 or 1. On first run
        // this reads back the 1 written above.
        if (PlayerPrefs.GetInt("optControlType") == 0)
            optControlType = 0;
        else
            optControlType = 1;
        flagGumb = false;

    }

    public virtual void screenShot()
    {
        // The counter makes names unique per call, for example Screenshot0.png and then
        // Screenshot1.png.
        Application.CaptureScreenshot("Screenshot" + sccount.ToString() + ".png");
        sccount++;
    }

    public virtual IEnumerator getData()
    {
        WWW www = new WWW(url);
        // Suspends until the download finishes. On an error, adVar and adPct keep their previous
        // values.
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }
        string data = www.text;
        string[] adData = data.Split(',');
        // At least two fields are needed. For example, the text "x,25" gives adVar "x" and adPct
        // 25, and any extra fields are ignored.
        if (adData.Length < 2)
        {
            yield break;
        }
        adVar = adData[0];
        adPct = int.Parse(adData[1]);
    }

    public virtual void OnGUI()
    {
    }
}
