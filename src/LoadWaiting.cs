/// <summary>
/// Loads the game: optionally wipes player prefs, fills the loading bar over 120 frames, opens
/// HomeScene, and saves the quit time on exit.
/// </summary>
public class LoadWaiting : UnityEngine.MonoBehaviour {
    public UnityEngine.UI.Image loadbar;
    public bool isClearPreferences;
    private System.Collections.IEnumerator Start() {
        if (this.isClearPreferences) {
            UnityEngine.PlayerPrefs.DeleteAll();
        }
        // 120 steps of about 1/120 bring the fill to 1, taking two seconds at 60 fps.
        for (int i = 0; i < 120; i++) {
            this.loadbar.fillAmount += 0.008333334f;
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        UnityEngine.Application.LoadLevel("HomeScene");
    }
    private void OnApplicationQuit() {
        UnityEngine.PlayerPrefs.SetString("VremeQuit", System.DateTime.Now.ToString());
        UnityEngine.PlayerPrefs.Save();
    }
}
