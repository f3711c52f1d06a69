/*
 * A game clock shown as mm:ss. start is shifted so that Time.time - start is the elapsed time, and
 * pausing freezes it at startPause. Elapsed time is stored under k+"_time" in hundredths of a
 * second on pause, app pause, quit, disable and destroy.
 */
using UnityEngine;

public class chrono : MonoBehaviour {
	
	float start;
    float startPause;
    UILabel lbl;
    
	
	// Use this for initialization
	public void Start () {
		lbl = GetComponent <UILabel>();
	}
	
    string k;
    public void fromPref(string k)
    {
        this.k = k;
        // Restores the saved hundredths; for example, 12345 gives start = now - 123.45.
        start = Time.time - PlayerPrefs.GetInt (k+"_time")/100.0f;
		startPause = 0;
	}
    public void save()
    {
        PlayerPrefs.SetInt (k+"_time", (int)(dt*100));
        PlayerPrefs.Save();
    }
    public void pause()
    {
		if (startPause == 0) {
			startPause = Time.time;
		}
        save();
    }
    void OnDestroy() {
        save();
    }
    public void resume()
    {
        if (startPause == 0) return;
        // Shifting start by the paused span removes that span from dt. A startPause of 0 means the
        // clock is running.
        start += Time.time - startPause;
        startPause = 0;
    }
    public float dt
    {
        get { 
			return ((startPause == 0 ? Time.time : startPause) - start) ;
		}
    }
	string deuxchiffres(int i) {
		if (i < 10) return "0" + i;
		return string.Empty + i;
	}

    void OnApplicationPause(bool pause)
    {
       save();
    }

    void OnApplicationQuit()
    {
        save();
    }
    void OnDisable()
    {
        save();
    }

    int exsec;

	// Update is called once per frame
	void Update () {
        // The label is refreshed only when the whole second changes; for example, dt 125.7 shows
        // 02:05.
        int ndt = (int)dt;
        if (ndt != exsec)
        {
			exsec = ndt;
			int m = ndt / 60;
			ndt %= 60;
			lbl.text = deuxchiffres (m) + ":" + deuxchiffres (ndt);
        }
	}
}
