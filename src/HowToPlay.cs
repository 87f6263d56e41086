/// <summary>
/// Tutorial panel that destroys itself on enable unless the map player's level is 1, or when
/// clicked.
/// </summary>
public class HowToPlay : UnityEngine.MonoBehaviour {
    private void Start() {
    }
    private void OnEnable() {
        if (PLayerInfo.MapPlayer.Level != 1) {
            this.ClickHowToPlay();
        }
    }
    public void ClickHowToPlay() {
        this.gameObject.SetActive(false);
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
