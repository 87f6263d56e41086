/// <summary>
/// Drives the home screen: on start it applies saved sound and music flags to the audio controllers
/// and button sprites, hides the banner, starts menu music and, one second later, shows the login
/// or logout button. Both toggles store 0 for on and 1 for muted in player prefs, then re-apply
/// everything through SetAudioButton. State tracks whether settings are open, so Escape closes
/// settings first and quits only from the plain home state.
/// </summary>
public class Home : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Set in Awake to the latest instance, so other scripts can reach the home screen without a
    /// lookup.
    /// </summary>
    public static Home home;
    public static bool isFirstTime;
    public Home.HomeState State;
    public Home.HomeState LastState;
    /// <summary>
    /// Index 0 is the sound button, index 1 the music button.
    /// </summary>
    public UnityEngine.UI.Image[] AudioButton;
    /// <summary>
    /// Sound uses sprite 1 when on and 0 when muted; music uses 2 when on and 3 when muted.
    /// </summary>
    public UnityEngine.Sprite[] AudioSprites;
    public UnityEngine.GameObject Setting;
    public UnityEngine.GameObject LoginFB;
    public UnityEngine.GameObject LogoutFB;
    private void Awake() {
        home = this;
        Facebook.Unity.FB.Init(null, null, null);
    }
    private void Start() {
        this.SetAudioButton();
        GameServices.service.HideBanner();
        MusicController.Music.BG_menu();
        // Until this delayed check runs, both login buttons keep their scene state.
        this.Invoke("LoginChecker", 1f);
    }
    private void Update() {
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)) {
            this.BackPress();
        }
    }
    private void BackPress() {
        switch (this.State) {
        case Home.HomeState.NOTHING:
            UnityEngine.Application.Quit();
            break;
        case Home.HomeState.SETTING:
            this.SettingClose();
            break;
        }
    }
    public void ExitOK() {
        UnityEngine.Application.Quit();
    }
    private void SetAudioButton() {
        // A missing key reads as 0, so sound and music start on for a new player.
        if (UnityEngine.PlayerPrefs.GetInt("SOUND", 0) == 0) {
            this.AudioButton[0].sprite = this.AudioSprites[1];
            SoundController.Sound.SoundON();
        } else {
            this.AudioButton[0].sprite = this.AudioSprites[0];
            SoundController.Sound.SoundMute();
        }
        if (UnityEngine.PlayerPrefs.GetInt("MUSIC", 0) == 0) {
            this.AudioButton[1].sprite = this.AudioSprites[2];
            MusicController.Music.audiosource.mute = false;
        } else {
            this.AudioButton[1].sprite = this.AudioSprites[3];
            MusicController.Music.audiosource.mute = true;
        }
    }
    public void SoundClick() {
        // Flips the stored flag; SetAudioButton then sets the sprite and mute state from it.
        if (UnityEngine.PlayerPrefs.GetInt("SOUND", 0) == 1) {
            this.AudioButton[0].sprite = this.AudioSprites[0];
            UnityEngine.PlayerPrefs.SetInt("SOUND", 0);
        } else {
            this.AudioButton[0].sprite = this.AudioSprites[1];
            UnityEngine.PlayerPrefs.SetInt("SOUND", 1);
        }
        this.SetAudioButton();
    }
    public void MusicClick() {
        if (UnityEngine.PlayerPrefs.GetInt("MUSIC", 0) == 1) {
            this.AudioButton[0].sprite = this.AudioSprites[0];
            UnityEngine.PlayerPrefs.SetInt("MUSIC", 0);
        } else {
            this.AudioButton[0].sprite = this.AudioSprites[1];
            UnityEngine.PlayerPrefs.SetInt("MUSIC", 1);
        }
        // SetAudioButton sets the final sprites of both buttons from the stored flags.
        this.SetAudioButton();
    }
    public void PlayClick() {
        UnityEngine.Application.LoadLevel(Valuables.SCENE_SELECTMAP);
    }
    public void SettingClick() {
        this.State = Home.HomeState.SETTING;
        this.StopCoroutine("DisableSetting");
        this.Setting.SetActive(true);
        this.Setting.transform.GetChild(0).GetComponent<UnityEngine.Animation>().Play("settingOn");
    }
    public void SettingClose() {
        this.State = Home.HomeState.NOTHING;
        this.Setting.transform.GetChild(0).GetComponent<UnityEngine.Animation>().Play("settingOff");
        this.StopCoroutine("DisableSetting");
        // Hides the panel one second later, leaving time for the settingOff animation to play.
        this.StartCoroutine("DisableSetting");
    }
    private System.Collections.IEnumerator DisableSetting() {
        yield return new UnityEngine.WaitForSeconds(1f);
        this.Setting.SetActive(false);
    }
    public void LoginFb() {
        System.Collections.Generic.List<string> permissions = new System.Collections.Generic.List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");
        Facebook.Unity.FB.LogInWithReadPermissions(permissions, this.HandleResult);
        // Refreshes the buttons at once; HandleResult refreshes them again after a successful
        // result.
        this.LoginChecker();
    }
    public void LogoutFb() {
        Facebook.Unity.FB.LogOut();
        this.LoginChecker();
    }
    protected void HandleResult(Facebook.Unity.IResult result) {
        // Null, failed or cancelled results leave the buttons unchanged; only a non-empty raw
        // result counts as success.
        if (result == null) {
            return;
        }
        if (!string.IsNullOrEmpty(result.Error) || result.Cancelled) {
            return;
        }
        if (!string.IsNullOrEmpty(result.RawResult)) {
            this.LoginChecker();
            this.LoginSuccess();
        }
    }
    private void LoginChecker() {
        // Exactly one of the two buttons ends up active, chosen by the current login state.
        if (!Facebook.Unity.FB.IsLoggedIn) {
            this.LoginFB.SetActive(true);
            this.LogoutFB.SetActive(false);
        } else {
            this.LoginFB.SetActive(false);
            this.LogoutFB.SetActive(true);
        }
    }
    public void LoginSuccess() {
    }
    public enum HomeState {
        NOTHING = 0,
        SETTING = 1
    }
}
