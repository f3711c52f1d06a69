/*
 * Future runs an inner iterator but yields only every steplen steps, then sets ok and calls
 * onFinish. DelayedPref caches one PlayerPrefs int with a reference count; a change stamps it with
 * the current save generation and requests a save. Common keeps the shared list, flushes changed
 * entries 15 seconds after the last request or on pause and quit, and drops entries nobody holds.
 * It also tracks launch count and total play time for the rate prompt, and offers small string
 * helpers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Future<T> {
	public System.Action onFinish = null;
    int steps = 0;

    public T result;
    public bool ok = false;
	public int steplen = 5;

	public Future(T t) { result = t; }
	public Future(T t, int i) { result = t; steplen = i; }

    /// <summary>
    /// With steplen 5 and 12 inner steps, it yields after steps 5 and 10, and the last two run in
    /// the final MoveNext, which returns false. steps lives on the object, so a remainder carries
    /// into a later Start.
    /// </summary>
    public IEnumerator<bool> Start(IEnumerator<bool> it) {
        while (it.MoveNext()) {
            ++steps;
            if (steps >= steplen) {
                yield return it.Current;
                steps = 0;
            }
        }
        ok = true;
        if (onFinish != null) onFinish();
    }
}

public class DelayedPref {

	static public int increment = 0;

    public event OnChangeDelegate OnChange = delegate { };
    public delegate void OnChangeDelegate(int ex, int nvalue);
    public int indice = 0;
    public string prefToSave = null;
    int v_ = 0;
    public int refCounter = 0;
    static OnChangeDelegate kb;

	/// <summary>
	/// The caller owns the first reference. A stored value loads without OnChange; otherwise the
	/// default goes through the setter, so a nonzero default fires OnChange and asks for a save.
	/// </summary>
	public DelayedPref(string s, int default_) {
		prefToSave = s;
        refCounter = 1;
		if (PlayerPrefs.HasKey(s)) {
			v_ = PlayerPrefs.GetInt(s);
		} else {
            v = default_;
		}
	}

    public void DoOnChange(int ex, int nvalue) {
        if (OnChange != null) OnChange(ex, nvalue);
    }
	
	public int v {
		get {
			return v_;
		} 
		set {
            if (v_ != value) {
                DoOnChange(v_, value);
                v_ = value;
                // Stamps the current generation; savePrefs writes entries stamped after its
                // previous run.
                indice = increment;
                Common.tosave();
            }
		}
	}
	
	public void apply() {
		PlayerPrefs.SetInt(prefToSave, v);
	}

    public void release() {
        refCounter--;
    }
    public void take() {
        refCounter++;
    }
}

public class Common : MonoBehaviour {
    bool started = false;
    public int nStart_ = 0;
    float startTime_ = 0;
    int lastStartAsk4Rate = 0;
    int lastTimeAsk4Rate = 0;

    public bool canAsk4Rate = false;
	public int ingamemin;
	public int lastingamemin;
	public int lastStart;

    public static string package_name = "com.renrivan.game.Sudoku2";

	static List<DelayedPref> prefs;
    static bool saved = false;
    static float lastAskSave = 0;

    void Start() {
        nStart_ = PlayerPrefs.GetInt("nStart") + 1;
        PlayerPrefs.SetInt("nStart", nStart_);
        PlayerPrefs.Save();

        // Stored play time is in hundredths of a second, so secondInGame covers all launches. For
        // example, 12000 stored moves startTime_ back 120 seconds.
        startTime_ = Time.timeSinceLevelLoad - PlayerPrefs.GetInt("timeInGame") / 100f;
        lastStartAsk4Rate = PlayerPrefs.GetInt("Ask4RateNStart");
        lastTimeAsk4Rate = PlayerPrefs.GetInt("Ask4RateTime");

        started = true;
    }

    int lastIncrement = -1;

    public static int Clamp(int v, int min, int max) {
        if (v < min) v = min;
        if (v > max) v= max;
        return v;
    }

    public int nStart {
        get { return nStart_; }
    }

    public int secondInGame {
        get {
            return (int)(Time.timeSinceLevelLoad - startTime_);
        }
    }

    public int minutesInGame {
        get {
            return (secondInGame / 60);
        }
    }

    public int hoursInGame {
        get {
            return (minutesInGame / 60);
        }
    }

    void OnApplicationPause(bool pause) {
        if (!started) return;
        PlayerPrefs.SetInt("timeInGame", (int)((Time.timeSinceLevelLoad - startTime_) * 100));
        savePrefs();
    }

    void OnApplicationQuit() {
        PlayerPrefs.SetInt("timeInGame", (int)((Time.timeSinceLevelLoad - startTime_) * 100));
        savePrefs();
    }

	void testAsk4Rate() {
		if (!canAsk4Rate) return;
        if (Conf.isOBRETIX) return;
        lastStart = lastStartAsk4Rate;
        lastingamemin = lastTimeAsk4Rate;
        ingamemin = minutesInGame;
		// Asks only after at least two more launches and over 60 more minutes of play. After an
		// ask at launch 3 and minute 50, it needs launch 5 and minute 111.
		if (nStart_ < lastStartAsk4Rate + 2) return;
		if (minutesInGame <= lastTimeAsk4Rate + 60) return;

		lastStartAsk4Rate = nStart_;
		lastTimeAsk4Rate = minutesInGame;
		PlayerPrefs.SetInt("Ask4RateNStart", lastStartAsk4Rate);
		PlayerPrefs.SetInt("Ask4RateTime", lastTimeAsk4Rate);
		PlayerPrefs.Save();
		PluginScript.Instance.showAsk4Rate();
	}

	static public DelayedPref GetPref(string str) {
		return GetPref(str, 0);
	}
	
	static public DelayedPref GetPref(string str, int default_) {
		if (prefs == null) prefs = new List<DelayedPref>();
        // Lookup is linear by key. A hit adds a reference that the holder must release.
        DelayedPref res = prefs.Find(delegate(DelayedPref x) { return x.prefToSave == str; });
        if (res != null) {
            res.take();
            return res;
        }
        res = new DelayedPref(str, default_);
        prefs.Add(res);
        return res;
	}
	
	void savePrefs() {
        saved = true;
        if (prefs == null) prefs = new List<DelayedPref>();
        List<DelayedPref> newlist = new List<DelayedPref>();
        foreach (DelayedPref pr in prefs) {
            // Writes only entries changed since the previous save. First save: lastIncrement -1
            // and stamps 0 pass, then lastIncrement becomes 0 and new changes are stamped 1.
            if (pr.indice > lastIncrement) {
                pr.apply();
            }
            if (pr.refCounter > 0) {
                newlist.Add(pr);
            } else if (pr.refCounter < 0) {
                Debug.LogError("the reference counter of the preference " + pr.prefToSave + " is broken (" + pr.refCounter + ")");
            } else {
                // delete, don't copy it in newlist
            }
        }
        prefs = newlist;
        lastIncrement = DelayedPref.increment;
        DelayedPref.increment ++;
		PlayerPrefs.Save();
	}

    static public void tosave() {
        lastAskSave = Time.time;
        saved = false;
    }

	void Update() {
		testAsk4Rate();
		if (!saved) { 
			// Debounce: the flush happens once 15 seconds pass without a new tosave.
			if (Time.time - lastAskSave > 15f) {
				savePrefs();
			}
		}
	}

    static public void DisableCameras() {
        Camera[] cameras = Camera.allCameras;
        foreach (Camera cam in cameras) {
            UICamera uic = cam.gameObject.GetComponent<UICamera>();
            uic.useMouse = false;
            uic.useTouch = false;
        }
    }

    static public void track(string url) {
        if (PluginScript.Instance != null)
        PluginScript.Instance.track(url);
    }

    static public string hex2(int h) {
        char[] hexchars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
        // h must be 0 to 255; 200 gives "C8".
        return string.Empty + hexchars[h / 16] + hexchars[h % 16];
    }

    static public string ColorToString(Color c) {
        int r = ((int)(c.r * 255));
        int g = ((int)(c.g * 255));
        int b = ((int)(c.b * 255));
        int a = ((int)(c.a * 255));
        // RRGGBBAA with truncated components, so 1 gives "FF" and 0.5 gives "7F".
        return hex2(r) + hex2(g) + hex2(b) + hex2(a);
    }

    /// <summary>
    /// "x_ON" or "x_OFF" gives "x" with suffixes _ON and _OFF, and likewise for _On and _Off. Any
    /// other name stays whole, with "_pressed" and an empty suffix.
    /// </summary>
    static public string suffixesImageName(string spritename, out string suffix1, out string suffix2) {
        suffix1 = "_pressed";
        suffix2 = string.Empty;

        if (spritename.EndsWith("_ON") || spritename.EndsWith("_OFF")) {
            suffix1 = "_ON";
            suffix2 = "_OFF";
            spritename = spritename.Substring(0, spritename.Length - (spritename.EndsWith("_OFF") ? "_OFF" : "_ON").Length);
        }

        if (spritename.EndsWith("_On") || spritename.EndsWith("_Off")) {
            suffix1 = "_On";
            suffix2 = "_Off";
            spritename = spritename.Substring(0, spritename.Length - (spritename.EndsWith("_Off") ? "_Off" : "_On").Length);
        }

        return spritename;
    }
}
