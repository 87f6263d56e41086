using UnityEngine;

public class SetArabicTextExample : MonoBehaviour {
	
	public string text;

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<GUIText>().text = "This sentence (wrong display):\n" + text + "\n\nWill appear correctly as:\n" + ArabicSupport.ArabicFixer.Fix(text, false, false);	
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing here
	}
}
