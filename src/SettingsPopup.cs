/*
 * Runs the settings popup: it plays the in animation, syncs the sound and music toggles with the
 * stored user settings, and wires the exit, close, feedback, leaderboard and Facebook buttons.
 * Buttons that open another popup set _skipResuming so that closing this popup does not unpause
 * the game. Exiting outside the game scene stores a scene load in closeAction, which runs only in
 * OnClosePopup. While enabled, the popup listens for Facebook login so that the button label
 * follows the login state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class SettingsPopup : Popup
{
    [SerializeField] private Animator animator;

    [SerializeField] private Toggle soundToggle;
    [SerializeField] private Toggle musicToggle;
    
    [SerializeField] private Button leaderboardButotn;
    [SerializeField] private Button mapExitButton;
    [SerializeField] private Button feedbackButton;

    [SerializeField] private Button fbLogOutButton;
    [SerializeField] private Text fbId;
    [SerializeField] private Button closeButton;
    [SerializeField] private LocalizationElement fbText;

    /// <summary>
    /// A deferred action, set by the exit button, that OnClosePopup runs before unpausing and
    /// hiding.
    /// </summary>
    private Action closeAction;

    /// <summary>
    /// When true, closing leaves Main.isGamePaused as it is because another popup takes over.
    /// </summary>
    private bool _skipResuming = false;

    public override void ClosePopup()
    {
        animator.Play("Settings_out");
    }

    private void Start()
    {
        animator.Play("Settings_in");

        // On the Facebook platform in SceneMap, the exit and Facebook buttons are hidden.
        if (Util.IsFacebook())
        {
            if (SceneManager.GetActiveScene().name == "SceneMap")
            {
                mapExitButton.gameObject.SetActive(false);
                fbLogOutButton.gameObject.SetActive(false);
            }
        }

        // The toggles are set before their listeners are added, so loading the stored values does
        // not call the change handlers.
        SetFxSettings();
        soundToggle.onValueChanged.AddListener((a) => ChangeSoundSettings(soundToggle));
        musicToggle.onValueChanged.AddListener((a) => ChangeMusicSettings(musicToggle));

        mapExitButton.onClick.AddListener(() =>
        {
            // In the game scene, the level-quit popup takes over and the game stays paused;
            // elsewhere, the scene change waits until the popup has closed.
            if (LoadingScene.IsSceneLoaded("SceneGame"))
            {
                _skipResuming = true;
                SingletonePopupMain.Instance.ShowLevelQuitPopup(true);
            }
            else
            {
                // The arena flag decides the target scene: arena goes to SceneMap, otherwise
                // ScenePlay.
                closeAction = () =>
                {
                    if (SceneArena.inArenaFlag)
                    {
                        LoadingScene.LoadScene("SceneMap");
                    }
                    else
                    {
                        LoadingScene.LoadScene("ScenePlay");
                    }                   
                };
            }
            animator.Play("Settings_out");
        });

        closeButton.onClick.AddListener(() =>
        {
            animator.Play("Settings_out");
        });

        feedbackButton.onClick.AddListener(() =>
        {
            // The flag is set even when offline, so the info popup shown instead also keeps the
            // game paused.
            _skipResuming = true;
            if (Loading.CheckInternetConnectivity())
            {
                SingletonePopupMain.Instance.ShowFeedbackPopup();
            }
            else
            {
                SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
            }
            animator.Play("Settings_out");
        });

        leaderboardButotn.onClick.AddListener(() =>
        {
            _skipResuming = true;
            SingletonePopupMain.Instance.ShowLeaderbordPopup();
            animator.Play("Settings_out");
        });

        HandleFBbutton();

        CheckFB();
    }

    private void HandleFBbutton()
    {
        // The click handler is attached only when Facebook is initialized and the device is
        // online; otherwise the button stays disabled with the connect label.
        if (SingletoneFacebook.fbInstance.IsFbInitialized() && Loading.CheckInternetConnectivity())
        {

            fbLogOutButton.interactable = true;
            fbId.text = myUser.FBID;
            fbLogOutButton.onClick.AddListener(() =>
            {
               
                // When logged in, the click logs out and the popup stays open; when logged out, it
                // starts the Android login and closes the popup.
                if (SingletoneFacebook.fbInstance.IsFbLoggedIn())
                {                   
                    SingletoneFacebook.fbInstance.CallFbLogout();
                }
                else
                {             
                    SingletoneFacebook.fbInstance.CallFBLoginAndroid();
                    animator.Play("Settings_out");
                }           
            });
        }
        else
        {
            fbLogOutButton.interactable = false;
            fbText.localizedKey = "connect";
            fbText.Start();
        }
    }

	/// <summary>
	/// Called from Start and from the login delegate; it sets the label key for the current state
	/// and runs fbText.Start to apply it.
	/// </summary>
	private void CheckFB() {
		if (SingletoneFacebook.fbInstance.IsFbLoggedIn()) {
			fbText.localizedKey = "log_out";
			fbText.Start ();
		} else {
			fbText.localizedKey = "connect";
			// When logged out, the shown ID is cleared.
			fbId.text = " ";

		}

		fbText.Start ();
	}

    private void SetFxSettings()
    {
        soundToggle.isOn = myUser.SoundSettings;
        musicToggle.isOn = myUser.MusicSettings;
    }

    /// <summary>
    /// The toggle's state is saved to the user settings, and sound is muted or unmuted to match.
    /// </summary>
    void ChangeSoundSettings(Toggle s_toggle)
    {
        myUser.SoundSettings = s_toggle.isOn;
        if (s_toggle.isOn)
        {
            SingletoneFXManager.instance.UnMuteSound();
        }
        else
        {
            SingletoneFXManager.instance.MuteSound();
        }
    }

    void ChangeMusicSettings(Toggle m_toggle)
    {
        myUser.MusicSettings = m_toggle.isOn;
        if (m_toggle.isOn)
        {
            SingletoneFXManager.instance.UnMuteMusic();
        }
        else
        {
            SingletoneFXManager.instance.MuteMusic();
        }
    }

	private void OnEnable () {
		// Subscribing here and unsubscribing in OnDisable keeps the delegate from calling this
		// popup while it is disabled.
		SingletoneFacebook.fbInstance.delegateLogIn += CheckFB;
	}

	private void OnDisable () {
		SingletoneFacebook.fbInstance.delegateLogIn -= CheckFB;
	}

    /// <summary>
    /// Order matters: any deferred scene load runs first, then the game is unpaused unless another
    /// popup took over, and then the popup manager hides this popup.
    /// </summary>
    public override void OnClosePopup()
    {
        closeAction?.Invoke();
        if (!_skipResuming)
        {
            Main.isGamePaused = false;
        }      
        SingletonePopupMain.Instance.HideSettingsPopup();
    }
}
