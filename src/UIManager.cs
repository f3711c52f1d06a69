/*
 * Runs the app's screen flow as a state machine over home, game, a win panel and popups (settings,
 * pause, new game, quit, about, game services). Each popup has its own camera: opening switches it
 * on and slides the panel from the left edge to the centre, and closing slides it to the right
 * edge and switches it off. Both tween helpers set State.InTransition and store the next state
 * only when the tween finishes, so the back key does nothing during an animation. While a popup is
 * open, the home and game cameras have a zero event mask. The popup's own mask stays zero until
 * its slide ends. The chrono is paused when settings, pause or the win panel opens, and resumed
 * when play comes back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AndroidPlugin;


public class UIManager : MonoBehaviour
{
	/// <summary>
	/// InTransition is set by both tween overloads for as long as an animation runs, and
	/// onBackButton ignores input in it.
	/// </summary>
	public enum State { Home, InTransition, InGame, Pause, GoodJob, SettingsHome, SettingsIngame, NewGame, QuitGame, AboutInGame, AboutHome, GServices};
	/// <summary>
	/// This is assigned in the constructor, so it refers to the most recently constructed
	/// component.
	/// </summary>
	public static UIManager instance;
	public State state;
	/// <summary>
	/// This is the resting localPosition of every popup panel; left and right, set in Start, are
	/// the off-screen positions.
	/// </summary>
	private Vector3 center = Vector3.zero;
    public chrono chrono;
    public AudioClip[] audio;
    public AudioClip audioGoodJob;
    public float[] volumes;
	public Common common;

    public UICamera cameraHome;
	public UIPanel homePanel;
	
	public UICamera cameraGame;
	public UIPanel gamePanel;
	
	public UICamera cameraGoodJob;
	public UIPanel goodJobPanel;

    /// <summary>
    /// These hold the game and home camera masks captured in Start, so enableCamerasHomeGame can
    /// restore them after disableCamerasHomeGame sets them to zero.
    /// </summary>
    int cameraGameReceiverMask;
    int cameraHomeReceiverMask;

    public SudokuInterface homeSudokuManager;
	public SudokuInterface gameSudokuManager;

    public UICamera cameraSettings;
    public UISprite settingsBlackSprite;
    public UIPanel settingsPanel;


    public UICamera cameraPause;
    public UISprite pauseBlackSprite;
    public UIPanel pausePanel;

    public UICamera cameraNewGame;
    public UISprite newGameBlackSprite;
    public UIPanel newGamePanel;

    public UICamera cameraExit;
    public UISprite exitBlackSprite;
    public UIPanel exitPanel;

    public UICamera cameraAbout;
    public UISprite aboutBlackSprite;
    public UIPanel aboutPanel;

    private Vector3 left;
    private Vector3 right;

    public GameObject splashGameObject;
    public UITexture bg;
    /// <summary>
    /// This is the fade time of a popup's black backdrop. The slide itself uses
    /// transitionDurationPopup, so the backdrop keeps fading for 0.2 s after the panel has arrived.
    /// </summary>
    private float transitionDuration = 0.5f;
    private float transitionDurationPopup = 0.3f; ///Settings, about, ...
    /// <summary>
    /// Used by the UIPanel overload of tween for full-panel fades. Callers may override it through
    /// the duration of the returned tweener.
    /// </summary>
    private float transitionDurationAlpha = 0.6f; /// views popup

    public Vector3 logoPosition;
    public Vector3 logoDestination;
    /// GServices

    public UICamera cameraGServices;
    public UISprite gServicesBlackSprite;
    public UIPanel gServicesPanel;

    public UITexture splash;

    /// <summary>
    /// This persisted flag stays true only until Start triggers the first automatic sign-in.
    /// </summary>
    public PlayerPreferenceBool firstGame;
	
	public UIManager() {
		instance = this;
	}

	/// <summary>
	/// Coroutine body for RunIn2Frames: it yields once to the scheduler, then invokes the action on
	/// a later frame.
	/// </summary>
	IEnumerator RunIn2Frames_aux(Action action) {
		yield return 2;
		action();
	}

	/// <summary>
	/// Moves a click handler's work out of the current frame. It is used before opening platform
	/// screens and URLs, and before quitting.
	/// </summary>
	void RunIn2Frames(Action action) {
		StartCoroutine(RunIn2Frames_aux(action));
	}

    /// <summary>
    /// Indexes audio by the enum's integer value. A value past the end of the array, or a null
    /// slot, plays nothing.
    /// </summary>
    public void PlayBtnSound(KindOfSound k)
    {
        if ((int)k>=audio.Length) 
            return;
        if (audio [(int)k]!=null) {
            NGUITools.PlaySound(audio [(int)k]);
        }
    }

    public void PlayGoodJobSound()
    {
        NGUITools.PlaySound (audioGoodJob);
    }


	/// <summary>
	/// DestroyObject is deferred to the end of the frame, so childCount stays the same while this
	/// loop runs and every direct child is reached.
	/// </summary>
	public static void removeChilds(GameObject g1) {
		for(int i=0; i<g1.transform.childCount; i++) {
			GameObject g = g1.transform.GetChild(i).gameObject;
			DestroyObject(g);
		}
	}

	/// <summary>
	/// Opens the pause popup when the app is backgrounded during play, which also pauses and saves
	/// the clock.
	/// </summary>
	void OnApplicationPause(bool paused) {
		if (state == State.InGame && paused) {
			UIOnPauseIngame ();
		}
	}

	/// <summary>
	/// Each game-services action first slides the panel closed. The platform call runs only in the
	/// completion callback, after the home and game cameras are re-enabled.
	/// </summary>
	void OnAchievments() {
		Common.track ("/ShowAchievments");
		closeGServices (() => {
			AndroidPlugin.GameServices.Achievements.show();
		});
	}

	void signOut() {
		Common.track ("/Signout");
		closeGServices (() => {
			AndroidPlugin.GameServices.signOut();
		});
	}
	void OnLeaderboards() {
		Common.track ("/ShowLeaderbords");
		closeGServices (() => {
			AndroidPlugin.GameServices.Leaderboards.showAll();
		});
	}

    /// <summary>
    /// Closes the panel with an empty follow-up action; this is the back-key route for
    /// State.GServices.
    /// </summary>
    void onCloseGServices()
    {
        closeGServices(() => {

        });
    }

    /// <summary>
    /// Always ends in State.Home, whatever screen lies underneath.
    /// </summary>
    void closeGServices(Action a)
    {
        Common.track("/CloseGServices");
        // The mask is saved and zeroed so the popup ignores clicks while it slides out. It is
        // restored before the camera is deactivated, so the next opening starts with it.
        LayerMask m = cameraGServices.eventReceiverMask;
        cameraGServices.eventReceiverMask = 0;
        TweenAlpha.Begin(gServicesBlackSprite.gameObject, transitionDuration, 0.0f);
        tween(gServicesPanel.gameObject, center, right, () => {
            cameraGServices.eventReceiverMask = m;
            cameraGServices.gameObject.SetActive(false);
            enableCamerasHomeGame();
            a();
        }, State.Home);
    }

	/// <summary>
	/// When the user is not signed in, only sign-in is requested and the panel is not shown in this
	/// call.
	/// </summary>
	void OnGameCenter () {
        RunIn2Frames(() => {
            Common.track("/GServices");
            if (AndroidPlugin.GameServices.isSignedIn())
            {
                TweenAlpha.Begin(gServicesBlackSprite.gameObject, transitionDuration, 0.6f);
                LayerMask m = cameraGServices.eventReceiverMask;
                cameraGServices.eventReceiverMask = 0;
                tween(gServicesPanel.gameObject, left, center, () => {
                    cameraGServices.eventReceiverMask = m;
                }, State.GServices);
                cameraGServices.gameObject.SetActive(true);
                // setLastColor recolours everything under this object with the last chosen colour,
                // including the popup that was just activated.
                setLastColor();
                disableCamerasHomeGame();
            }
            else
            {
                AndroidPlugin.GameServices.signIn();
            }
        });
	}

    /// <summary>
    /// The reference is cleared after destroying the object, so later code sees null.
    /// </summary>
    void OnHideSplash()
    {
        Debug.Log("Removing splash");
        DestroyObject(splash.gameObject);
        splash = null;
    }

	/// <summary>
	/// left and right lie one screen width off-screen in UIRoot units. For example, a 480 px wide
	/// screen with pixelSizeAdjustment 2 gives ±960.
	/// </summary>
	void Start () {
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        left = new Vector3(-Screen.width * root.pixelSizeAdjustment, 0, 0);
        right = new Vector3(Screen.width * root.pixelSizeAdjustment, 0, 0);

		Common.track ("/Home/Start");
        // These are captured before anything can zero the masks, and every later restore uses
        // these values.
        cameraGameReceiverMask = cameraGame.eventReceiverMask;
        cameraHomeReceiverMask = cameraHome.eventReceiverMask;

        PluginScript.Instance.showPromo ();
        // Automatic sign-in happens only while firstGame is set and Core.IsAmazon returns false.
        // The flag is cleared before signIn is called, so this happens once.
        if (firstGame.val && !Core.IsAmazon ()) {
            firstGame.val = false; 
            AndroidPlugin.GameServices.signIn();
        }
	}

	/// <summary>
	/// A zero mask makes the camera deliver no events, so only the popup camera remains
	/// interactive.
	/// </summary>
	void disableCamerasHomeGame() {
        cameraGame.eventReceiverMask = 0;
        cameraHome.eventReceiverMask = 0;
	}

    void enableCamerasHomeGame()
	{
        cameraGame.eventReceiverMask = cameraGameReceiverMask;
        cameraHome.eventReceiverMask = cameraHomeReceiverMask;
	}

	void OnAppOfDay () {
        AppOfTheDayU5.Instance.Clicked();
	}

	void OnQuitGame () {
		RunIn2Frames(() => {
			Application.Quit ();
		});
	}

	/// <summary>
	/// Reached by the back key from both Home and GoodJob. The cancel path checks whether the win
	/// camera is still active to decide which state to return to.
	/// </summary>
	void OnShowQuitGame () {
		Common.track ("/Quit");
		TweenAlpha.Begin(exitBlackSprite.gameObject, transitionDuration, 0.6f);
		LayerMask m = cameraExit.eventReceiverMask;
        cameraExit.eventReceiverMask = 0;
        tween(exitPanel.gameObject, left, center, () => {
            cameraExit.eventReceiverMask = m;
		}, State.QuitGame);
		cameraExit.gameObject.SetActive(true);
		setLastColor();
		disableCamerasHomeGame();
	}

	void OnCancelQuitGame () {
		Common.track ("/CancelQuit");
		LayerMask m = cameraExit.eventReceiverMask;
        cameraExit.eventReceiverMask = 0;
        TweenAlpha.Begin(exitBlackSprite.gameObject, transitionDuration, 0.0f);
        tween(exitPanel.gameObject, center, right, () => {
            cameraExit.eventReceiverMask = m;
            cameraExit.gameObject.SetActive(false);
			enableCamerasHomeGame();
			// enableCamerasHomeGame has just restored the game mask, so it is cleared again while
			// the win panel is up, as in setGoodJob.
			if (cameraGoodJob.gameObject.activeSelf) cameraGame.eventReceiverMask = 0;

		}, cameraGoodJob.gameObject.activeSelf ? State.GoodJob : State.Home);
	}

	void OnNews () {
		RunIn2Frames(() => {
			if (PluginScript.Instance != null) {
				PluginScript.Instance.showNews();
			}
		});
	}


	/// <summary>
	/// About opens only after the settings slide-out finishes. The About target state is then
	/// chosen from the state that this slide-out set.
	/// </summary>
	void OnAbout () {
		Common.track ("/About");
		CloseSettings_aux (() => { // we don't know the state when calling OnAbout...
			TweenAlpha.Begin(aboutBlackSprite.gameObject, transitionDuration, 0.6f);
            LayerMask m = cameraAbout.eventReceiverMask;
			cameraAbout.eventReceiverMask = 0;

			tween(aboutPanel.gameObject, left, center, () => {
                cameraAbout.eventReceiverMask = m;
                // Raising the label's depth and marking it changed makes NGUI rebuild the text
                // once the panel has settled.
                UILabel label = cameraAbout.transform.FindChild("PanelContent").GetComponentInChildren<UIDragPanelContents>().GetComponentInChildren<UILabel>();
                label.depth++; 
                label.MarkAsChanged ();
            }, state == State.InGame? State.AboutInGame : State.AboutHome);
			cameraAbout.gameObject.SetActive(true);
			setLastColor();
			disableCamerasHomeGame();
		});
	}

	void CloseAbout () {
		CloseAbout_aux (() => {

		});
	}

    /// <summary>
    /// The next state is Home only when this was opened as AboutHome; any other state leads to
    /// InGame.
    /// </summary>
    void CloseAbout_aux(Action onclose)
    {
        Common.track("/CloseAbout");
        LayerMask m = cameraAbout.eventReceiverMask;
        cameraAbout.eventReceiverMask = 0;
        TweenAlpha.Begin(aboutBlackSprite.gameObject, transitionDuration, 0.0f);
        tween(aboutPanel.gameObject, center, right, () => {
            cameraAbout.eventReceiverMask = m;
            cameraAbout.gameObject.SetActive(false);
            enableCamerasHomeGame();
            // The clock stays paused while home is shown; Play resumes it.
            if (!cameraHome.gameObject.activeSelf) chrono.resume();
			onclose();
        }, state == State.AboutHome ? State.Home : State.InGame);
    }

    void CloseSettings()
	{
		CloseSettings_aux (() => {

		});
	}

	/// <summary>
	/// The next state is Home only when state is SettingsHome; any other value, including Home,
	/// maps to InGame.
	/// </summary>
	void CloseSettings_aux(Action onclose) {
		Common.track("/CloseSettings");
        LayerMask m = cameraSettings.eventReceiverMask;
		Debug.Log("camera settings event = " + m);
        cameraSettings.eventReceiverMask = 0;
		TweenAlpha.Begin(settingsBlackSprite.gameObject, transitionDuration, 0.0f);
        tween(settingsPanel.gameObject, center, right, () => {
                cameraSettings.eventReceiverMask = m;
                cameraSettings.gameObject.SetActive(false);
                enableCamerasHomeGame();
                if (!cameraHome.gameObject.activeSelf) chrono.resume();
				onclose();
        }, state == State.SettingsHome ? State.Home : State.InGame);
    }

    /// <summary>
    /// Slides a popup. State stays InTransition until the ease-out move ends; then nextState is
    /// stored before the callback, so a callback that opens another popup sees the new state. The
    /// returned tweener lets callers change the duration.
    /// </summary>
    TweenPosition tween(GameObject g, Vector3 from_, Vector3 to, Action action, State nextState)
	{
		state = State.InTransition;
		g.transform.localPosition = from_;
        TweenPosition tp = TweenPosition.Begin(g, transitionDurationPopup, to);
		tp.method = UITweener.Method.EaseOut;
		tp.onFinished = (UITweener x) => {
			state = nextState;
			action();
		};
        return tp;
	}

    /// <summary>
    /// Fades a whole panel with ease-in-out over transitionDurationAlpha, handling state the same
    /// way as the slide overload. Callers nest two of these to cross-fade between home and game.
    /// </summary>
    TweenAlpha tween(UIPanel g, float from_, float to, Action action, State nextState)
    {
        state = State.InTransition;
        g.alpha = from_;
        TweenAlpha ta = TweenAlpha.Begin(g.gameObject, transitionDurationAlpha, to);
        ta.method = UITweener.Method.EaseInOut;
		ta.onFinished = (UITweener x) => {
			state = nextState;
			action();
		};
        return ta;
    }

	/// <summary>
	/// The target is SettingsHome only from Home. Any other starting state, such as InGame after
	/// the pause popup has closed, gives SettingsIngame.
	/// </summary>
	void OnGoSettings()
	{
        chrono.pause();
		Common.track("/Settings");
		TweenAlpha.Begin(settingsBlackSprite.gameObject, transitionDuration, 0.6f);
		LayerMask m = cameraSettings.eventReceiverMask;
        cameraSettings.eventReceiverMask = 0;
        tween(settingsPanel.gameObject, left, center, () => {
			cameraSettings.eventReceiverMask = m;
		}, (state == State.Home) ? State.SettingsHome : State.SettingsIngame);
		cameraSettings.gameObject.SetActive(true);
		disableCamerasHomeGame();
	}
	
    /// <summary>
    /// Stops the clock and fades the win panel in over 1 s instead of the default, tracking the
    /// board's mode and difficulty. Only the game camera is muted here.
    /// </summary>
    public void setGoodJob()
    {
        chrono.pause();

        tween(goodJobPanel, 0f, 1f, () => {}, State.GoodJob).duration = 1;
        Common.track("/GoodJob/" + gameSudokuManager.b.mode + "/" + gameSudokuManager.b.difficulty);
        cameraGoodJob.gameObject.SetActive (true);
        setLastColor();
        cameraGame.eventReceiverMask = 0;
    }

    /// <summary>
    /// Reverses setGoodJob. The game mask comes back only when the 1 s fade ends, and the win
    /// camera's own mask is restored after the camera is deactivated.
    /// </summary>
    public void unsetGoodJob()
    {
		LayerMask m = cameraGoodJob.eventReceiverMask;
        cameraGoodJob.eventReceiverMask = 0;
        tween(goodJobPanel, 1f, 0f, () => {
            cameraGame.eventReceiverMask = cameraGameReceiverMask;
            cameraGoodJob.gameObject.SetActive (false);
			cameraGoodJob.eventReceiverMask = m;
        }, State.InGame).duration = 1;
    }

	public void UIOnNewGame()
	{
        Common.track("/UINewGame");
        TweenAlpha.Begin(newGameBlackSprite.gameObject, transitionDuration, 0.6f); 
        LayerMask m = cameraNewGame.eventReceiverMask;
        cameraNewGame.eventReceiverMask = 0;
        tween(newGamePanel.gameObject, left, center, () => {
            cameraNewGame.eventReceiverMask = m;
        }, State.NewGame);
        cameraNewGame.gameObject.SetActive(true);
        disableCamerasHomeGame();
        setLastColor();
	}

	/// <summary>
	/// Returns to Home if the home camera is still active underneath. Otherwise it returns to
	/// InGame and resumes the clock.
	/// </summary>
	void CloseNewGame()
	{
        Common.track("/CloseNewGame");
        LayerMask m = cameraNewGame.eventReceiverMask;
        cameraNewGame.eventReceiverMask = 0;
        TweenAlpha.Begin(newGameBlackSprite.gameObject, transitionDuration, 0.0f);
        tween(newGamePanel.gameObject, center, right, () => {
            cameraNewGame.eventReceiverMask = m;
            cameraNewGame.gameObject.SetActive(false);
            enableCamerasHomeGame();
            if (!cameraHome.gameObject.activeSelf) chrono.resume();
        }, cameraHome.gameObject.activeSelf ? State.Home : State.InGame);
	}

    /// <summary>
    /// Only the game camera is muted here. The clock is paused, which also saves it.
    /// </summary>
    void UIOnPauseIngame()
    {
        Common.track("/PauseIngame");
        TweenAlpha.Begin(pauseBlackSprite.gameObject, transitionDuration, 0.6f);
        LayerMask m = cameraPause.eventReceiverMask;
        cameraPause.eventReceiverMask = 0;
        tween(pausePanel.gameObject, left, center, () => {
            cameraPause.eventReceiverMask = m;
        }, State.Pause);
        cameraPause.gameObject.SetActive(true);
    	setLastColor();
        cameraGame.eventReceiverMask = 0;
        chrono.pause();
    }

    
    /// <summary>
    /// Shared close path for the pause popup: it always ends in InGame first, and the action can
    /// then move on to another screen.
    /// </summary>
    void UIOnHidePauseIngame_aux(Action action)
    {
		Common.track("/ClosePauseIngame");
        TweenAlpha.Begin(pauseBlackSprite.gameObject, transitionDuration, 0.0f);
        LayerMask m = cameraPause.eventReceiverMask;
        cameraPause.eventReceiverMask = 0;
        tween(pausePanel.gameObject, center, right, () => {
            cameraPause.eventReceiverMask = m;
            cameraPause.gameObject.SetActive (false);
            enableCamerasHomeGame();
            action();
        }, State.InGame);
    }

    void UIOnHidePauseIngame()
    {
        UIOnHidePauseIngame_aux(() => {
            chrono.resume();
        });
    }

    /// <summary>
    /// After the pause popup closes, this copies between the two boards, fades the game out and
    /// home in, and keeps input off until the second fade ends.
    /// </summary>
    void UIOnHidePauseIngameGotoHome()
    {
        UIOnHidePauseIngame_aux(() => {
            cameraHome.gameObject.SetActive(true);
            Common.track ("/Home");
            homeSudokuManager.cpy (gameSudokuManager);
            setLastColor ();
            // The background scales back to 960x1600 here and up to 1050x1690 in UIPlay, over 0.7
            // s in both cases.
            TweenScale.Begin (bg.gameObject, 0.7f, new Vector3 (960, 1600, 1));
            disableCamerasHomeGame ();
            tween (gamePanel, 1F, 0F, () => {
                cameraGame.gameObject.SetActive (false);
                tween (homePanel, 0f, 1f, () => {
                    enableCamerasHomeGame ();
                }, State.Home);
            }, State.Home);
        });
    }

    /// <summary>
    /// Settings opens only after the pause popup is gone. By then state is InGame, so
    /// SettingsIngame is chosen.
    /// </summary>
    void UIFromPauseToSettings()
    {
        UIOnHidePauseIngame_aux(() => {
            OnGoSettings();
        });
    }


    void OnNewGame()
    {
        UIOnHidePauseIngame_aux(() => {
            UIOnNewGame();
        });
    }

	/// <summary>
	/// Hides the new-game and win cameras at once and resumes the clock, then cross-fades from home
	/// to game. State becomes InGame after the first fade, and input returns after the second.
	/// </summary>
	public void UIPlay()
	{
		Debug.Log ("UIPlay");
        Common.track("/BtnPlay");
        cameraNewGame.gameObject.SetActive (false);
        cameraGoodJob.gameObject.SetActive(false);
        chrono.resume();
        TweenScale.Begin (bg.gameObject, 0.7f, new Vector3 (1050, 1690, 1));
        disableCamerasHomeGame ();
        tween (homePanel, 1f, 0f, () => {
            cameraHome.gameObject.SetActive(false);
			cameraGame.gameObject.SetActive (true);
            setLastColor ();
            tween (gamePanel, 0F, 1F, () => {
                enableCamerasHomeGame ();
            }, State.InGame);
		}, State.InGame);
	}

	void OnPrivacyPolicy () {
		RunIn2Frames(() => {
            Common.track("/PrivacyPolicy");
            Application.OpenURL("http://www.renrivan.com/privacypolicy/");
		});
	}

	void OnFacebook () {
		RunIn2Frames(() => {
            Common.track("/Facebook");
            Achiev.facebook.v++;
            PluginScript.Instance.showFacebook("FACEBOOK_PAGE_ID");
		});
	}

    /// <summary>
    /// A checked box sets both the global listener and NGUI sound volume to 1; an unchecked box
    /// sets both to 0.
    /// </summary>
    void OnSound(CheckBoxScript c)
    {
        AudioListener.volume = c.isChecked? 1 : 0;
        NGUITools.soundVolume = AudioListener.volume;
    }

	/// <summary>
	/// The %1s and %2s placeholders are replaced in the translated message, while the share title
	/// and subject use %1$s instead.
	/// </summary>
	void OnShare () {
        Common.track("/Share");
        Achiev.share.v++;
		string appname = TextManager.translate ["Sudoku II"];
		string text = TextManager.translate ["I love playing %1s! I highly recommend you download it: %2s"];
		text = text.Replace("%1s", appname);
		text = text.Replace("%2s", "http://goo.gl/10OxyZ");
		RunIn2Frames (() => {
            PluginScript.Instance.share (text, TextManager.translate ["share_title"].Replace ("%1$s", appname), TextManager.translate ["share_subject"].Replace ("%1$s", appname), "http://goo.gl/10OxyZ");
		});
	}

    void OnChangeFont()
    {

    }

    /// <summary>
    /// Only SelectColor senders work here; any other Btn makes the cast throw InvalidCastException.
    /// </summary>
    void OnChangeColor(Btn g)
    {
        UpdateColors(((SelectColor)g).color);
    }

    /// <summary>
    /// Both toggles write a global flag and then rebuild the board's helpers and highlight buttons,
    /// so the change shows at once.
    /// </summary>
    void OnMarkError(CheckBoxScript g)
    {
        Constants.MarkErrors = g.isChecked;
        gameSudokuManager.resetHelpers();
        gameSudokuManager.updateHighLightButtons();
    }

    void OnMarkAvailable(CheckBoxScript g)
    {
        Constants.MarkAvailable = g.isChecked;
        gameSudokuManager.resetHelpers();
        gameSudokuManager.updateHighLightButtons();
    }

    /// <summary>
    /// Resets the board, then closes the pause popup, which resumes the clock.
    /// </summary>
    void OnResetGame()
    {
        gameSudokuManager.resetGame();
        UIOnHidePauseIngame();
    }

    /// <summary>
    /// Maps the back key to the close action of whatever is on top. InTransition ignores the key,
    /// and both Home and GoodJob open the quit popup.
    /// </summary>
    void onBackButton()
    {
        Common.track("/BackButton");
        switch (state)
        {
            case State.InTransition: break;
            case State.SettingsHome: case State.SettingsIngame:
                CloseSettings();
                break;
            case State.InGame:
                UIOnPauseIngame();
                break;
            case State.Pause:
                UIOnHidePauseIngame();
                break;
            case State.NewGame:
                CloseNewGame();
                break;
            case State.Home:
                OnShowQuitGame();
                break;
            case State.QuitGame:
                OnCancelQuitGame();
                break;
            case State.AboutInGame: case State.AboutHome:
                CloseAbout();
                break;
            case State.GServices:
                onCloseGServices();
                break;
            case State.GoodJob:
                OnShowQuitGame();
                break;
        }
    }

    /// <summary>
    /// n counts frames. On the first Update the settings and pause cameras are hidden and the
    /// splash is shown.
    /// </summary>
    int n = 0;
    /// <summary>
    /// Records whether showPub has been called since the last hidePub, so each is called once per
    /// switch into or out of InGame.
    /// </summary>
    bool pubShown = false;

    void Update()
    {
        n++;
        if (n == 1)
        {
            cameraSettings.gameObject.SetActive(false);
            cameraPause.gameObject.SetActive(false);
            splashGameObject.SetActive(true);
		}
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            onBackButton();
        }
        // canAsk4Rate is true only while state is GoodJob.
        common.canAsk4Rate = state == State.GoodJob;
        bool inGame = state == State.InGame;
        if (inGame && !pubShown) {
            pubShown = true;
            PluginScript.Instance.showPub (0, 0, 0);
        }
        if (!inGame && pubShown) {
            pubShown = false;
            PluginScript.Instance.hidePub (0);
        }
    }



    /// <summary>
    /// Only labels that use this font receive the coloured shadow in UpdateColors.
    /// </summary>
    public UIFont defaultFont;

    public void setLastColor() {
        UpdateColors(lastColor, this.gameObject);
    }
    public void UpdateColors(Color c) {
        UpdateColors(c, this.gameObject);
    }
    public void UpdateColors(GameObject g) {
        UpdateColors(lastColor, g);
    }

    /// <summary>
    /// Holds the last colour passed to UpdateColors; it stays at default(Color), all channels zero,
    /// until a colour is chosen.
    /// </summary>
    Color lastColor;
    /// <summary>
    /// Skips sprites named bg, smallbg, ICN, ICN2 or ICN2_pressed, and sprites carrying
    /// SelectColor. Of the sprite names starting with ICN_, only the five listed are tinted.
    /// </summary>
    public void UpdateColors(Color c, GameObject g) {
        lastColor = c;
		UISprite[] sprites = g.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprites) {
			if (sprite.name != "bg" && sprite.name != "smallbg" && sprite.name != "ICN" && sprite.name != "ICN2" && sprite.name != "ICN2_pressed") {
				if (sprite.spriteName == "ICN_pressed"
				    ||  sprite.spriteName == "ICN_LARGE"
				    ||  sprite.spriteName == "ICN_CheckMark_OFF"
				    ||  sprite.spriteName == "ICN_CheckMark_ON"
				    ||  sprite.spriteName == "ICN_LARGE_pressed"
				    ||  !sprite.spriteName.StartsWith ("ICN_")) {
					if (sprite.gameObject.GetComponent<SelectColor> () == null) {
						// Setting color overwrites alpha, so the previous alpha is put back to
						// keep fades intact.
						float alpha = sprite.alpha;
						sprite.color = c;
						sprite.alpha = alpha;
					}
				}
			}
		}
		// The shadow is c multiplied channel by channel with this grey, at half alpha. For
		// example, white gives the grey itself, and red (1,0,0) gives (0x52/255, 0, 0).
		Color base_ = new Color(0x52 /255.0f, 0x59 / 255.0f, 0x5b / 255.0f);
		UILabel[] labels = g.GetComponentsInChildren<UILabel>();
		foreach (UILabel label in labels) {
			if (label.font == defaultFont) {
                label.effectColor = new Color(c.r * base_.r, c.g * base_.g, c.b * base_.b, 0.5f);
				label.effectStyle = UILabel.Effect.Shadow;
                label.effectDistance = new Vector2(2, 4);
                label.MarkAsChanged();
			}
		}
	}
}
