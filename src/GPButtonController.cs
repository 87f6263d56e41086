/*
 * Runs the in-game pause, win and lose popups and the moves out of them. Each button handler picks
 * the popup that matches the current game state and passes it to WaitToChangeScene. That coroutine
 * sets the state to DELAY, plays a show or hide animation, waits, and then either loads a scene or
 * runs a follow-up coroutine that sets the next state. A static reference set in Awake lets other
 * scripts reach the instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;

public class GPButtonController : MonoBehaviour {

	public static GPButtonController buttoncontroller;
	public GameObject PauseUI;
	public GameObject GameOverUI;
	public GameObject WinTitle;
	public GameObject WinUI;
	public Button pausebt;
	// Use this for initialization
	private void Awake(){
		// If more than one instance wakes, the last one to run Awake is the one stored.
		buttoncontroller = this;
	}
	public void Pause(){
		if (GameController.action.isClickableBottomBar && (GameController.action.gameState==Valuables.GameState.PLAYING)) {
			if (Help.help != null) {
				Help.help.DisableHelp(true);
				Supporter.sp.DisableSP ();
			}
			PauseUI.gameObject.SetActive (true);
			// WaitToPause runs only after the 0.5 second show animation, and the state stays DELAY
			// meanwhile, so Pause cannot fire again because it requires PLAYING.
			WaitToChangeScene (null,PauseUI.transform.GetChild(0).gameObject,"ShowPopup",0.5f,WaitToPause());
		}
	}
	public void PauseToPurchase(){
		if (Help.help != null) {
			Help.help.DisableHelp(true);
			Supporter.sp.DisableSP ();
		}
		PauseUI.gameObject.SetActive (true);
	}
	/// <summary>
	/// Switching to PAUSE happens here, after the delay, rather than in Pause itself.
	/// </summary>
	IEnumerator WaitToPause(){
		GameController.action.gameState = Valuables.GameState.PAUSE;
		yield break;
	}
	public void FinishLevelBuyButton(){
		IAPManager.instance.BuyConsumable (Valuables.kProductIDLevelClear);
	}
	public void LevelSelection(){
		Home();
	}
	public void Restart(){
		switch (GameController.action.gameState) {
		case Valuables.GameState.PAUSE:
			WaitToChangeScene (Valuables.SCENE_PLAY, PauseUI.transform.GetChild(0).gameObject, "HidePopup",0.5f,null);
			break;
		case Valuables.GameState.WIN:
			// In the win popup, child 1 is the animated panel, while child 0 is hidden at once
			// without an animation.
			WaitToChangeScene (Valuables.SCENE_PLAY,WinUI.transform.GetChild(1).gameObject,"HidePopup",0.5f,null);
			WinUI.transform.GetChild(0).gameObject.SetActive(false);
			break;
		case Valuables.GameState.LOSE:
			WaitToChangeScene (Valuables.SCENE_PLAY, GameOverUI.transform.GetChild(0).gameObject,"HidePopup",0.5f,null);
			break;
		}
	
	}
	public void WaitToChangeScene(string SceneName,GameObject popup,string AnimationName,float wait, IEnumerator NextStep=null){
		StopCoroutine ("IEWaitToChangeScene");
		StartCoroutine(IEWaitToChangeScene(SceneName,popup,AnimationName,wait,NextStep));
	}
	IEnumerator IEWaitToChangeScene(string SceneName,GameObject popup,string AnimationName,float wait, IEnumerator NextStep = null){
		// While in DELAY, Restart, Home and Resume find no matching state and do nothing, so
		// repeated taps during the animation are ignored.
		GameController.action.gameState = Valuables.GameState.DELAY;
		// Uses an Animator if the popup has one, and otherwise falls back to the legacy Animation
		// component.
		var animator = popup.GetComponent<Animator>();
		if (animator != null) {
			animator.Play (AnimationName);
		} else {
			popup.GetComponent<Animation> ().Play (AnimationName);
		}
		yield return new WaitForSeconds(wait);
		// A scene name takes priority, so NextStep is never started when SceneName is given.
		if (!string.IsNullOrEmpty(SceneName)){
			Application.LoadLevel(SceneName);
		}else if(NextStep != null){
			StartCoroutine(NextStep);
		}
	}
	public void Resume(){
		if (GameController.action.gameState == Valuables.GameState.PAUSE) {
			WaitToChangeScene(null,PauseUI.transform.GetChild(0).gameObject,"HidePopup",0.5f,WaitToResume());
		}
	}
	IEnumerator WaitToResume(){
		PauseUI.SetActive(false);
		if (Help.help != null) {
			Help.help.HelpStart ();
		}
		GameController.action.gameState = Valuables.GameState.PLAYING;
		yield break;
	}
	public void Home(){
		// This reset runs before the state check, so it happens even when no case matches and
		// nothing else follows.
		CameraMovement.StarPointMoveIndex = -1;
		switch (GameController.action.gameState) {
		case Valuables.GameState.PAUSE:
			WaitToChangeScene (Valuables.SCENE_SELECTMAP, PauseUI.transform.GetChild(0).gameObject, "HidePopup",0.5f,null);
			break;
		case Valuables.GameState.WIN:
			WaitToChangeScene (Valuables.SCENE_SELECTMAP,WinUI.transform.GetChild(1).gameObject,"HidePopup",0.5f,null);
			WinUI.transform.GetChild(0).gameObject.SetActive(false);
			break;
		case Valuables.GameState.LOSE:
			WaitToChangeScene (Valuables.SCENE_SELECTMAP, GameOverUI.transform.GetChild(0).gameObject,"HidePopup",0.5f,null);
			break;
		}
	}
	public void NextLevel(){
		// Level is used directly as the index into DataLoader.MyData and is saved as LASTINDEX. At
		// level 200 or above, or outside WIN, the map selection scene loads at once with no popup
		// animation.
		if (GameController.action.gameState == Valuables.GameState.WIN && PLayerInfo.MapPlayer.Level<200) {
			Preload.map = DataLoader.MyData [PLayerInfo.MapPlayer.Level];
			PlayerPrefs.SetInt("LASTINDEX",PLayerInfo.MapPlayer.Level);
			WaitToChangeScene (Valuables.SCENE_PRELOAD, WinUI.transform.GetChild(1).gameObject, "HidePopup", 0.5f,null);
			WinUI.transform.GetChild(0).gameObject.SetActive(false);
		} else {
			Application.LoadLevel(Valuables.SCENE_SELECTMAP);
		}
	}
	public void WriteMaptoFile(){

		StreamWriter sw = File.CreateText("C:\\Users\\Admin\\Desktop\\staticmap.txt");
		
		string txt="";
		// Walks rows in a zigzag. With mapSizeX 3, row 0 visits x 0,1,2, then way flips to -1 and
		// row 1 visits 2,1,0. Empty cells are skipped, so positions are not kept.
		int x=0,way=1;
		for(int y=0;y<GribManager.manager.mapSizeY;y++)
		{
			while(x>=0&&x<GribManager.manager.mapSizeX)
			{
				if(GribManager.manager.Jewels[x,y]!=null)
					txt+=GribManager.manager.Jewels[x,y].JewelType+", ";
                x += way;
			}
            way = -way;
            if(way>0)x=0;
			else x = GribManager.manager.mapSizeX - 1;
		}


		sw.Write(txt);
		sw.Close();
	
	}

}
