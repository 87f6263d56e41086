/*
 * Animates a Loading label with 0 to 2 dots every 0.3 seconds while scene index 1 loads
 * asynchronously, then stops the animation and hides the label.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class LoadingLabel_UNITYUI : MonoBehaviour {

	int counter =0 ;

	// Use this for initialization
	IEnumerator  Start () {

		ChangeLoadingText();

		AsyncOperation async = Application.LoadLevelAsync(1);
		yield return async;

		CancelInvoke("ChangeLoadingText");

		gameObject.SetActive(false);
	}
	
	void ChangeLoadingText () {

		GetComponent<Text>().text = "Loading";

		for(int i=0;i<counter;i++)
		{
			GetComponent<Text>().text += ".";
		}

		counter++;
		
		if(counter>=3)
		{
			counter=0;
		}

		Invoke("ChangeLoadingText",0.3f);
	}
}
