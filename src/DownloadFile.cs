/*
 * Keeps its parent alive across scene loads and resets the once-per-run banner flag. When the
 * device is online and ads are not removed, it fetches the game list and hands the text to
 * TextParser.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SocialPlatforms;


public class DownloadFile : MonoBehaviour {

	public string removeAdPlayerPrefs = "RemoveAds";
	
	void Awake () { 
		
 		DontDestroyOnLoad(transform.parent.gameObject);
		
		StartDownloadingFile ();
		
		
		PlayerPrefs.SetInt("InHouseAdShowed",0);
	}
	
	void StartDownloadingFile()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.GetInt(removeAdPlayerPrefs,0) == 0)
		{
			StartCoroutine(Check());
		}
	}
	
	
	IEnumerator Check () {
		
		
		// The random t value makes each request URL differ, so a cached copy is less likely to be
		// returned.
		WWW w = new WWW("http://www.gamesdev.example/game/assets/upload/priority.txt?t="+UnityEngine.Random.Range(0,10000).ToString());

		yield return w;
		
		if (w.error != null) {
			
			UnityEngine.Debug.Log("Error .. "+w.error);
			
		}else{
			
			TextParser.instance.ParseTextFile(w.text);
		}
	}

}
