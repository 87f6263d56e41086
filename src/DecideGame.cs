/*
 * Chooses which promoted games to show and caches their images on disk. Start records the screen
 * orientation, resets the daily rotation count and clears the image folder. StartDecideGames runs
 * once the game list is parsed: it filters and rotates the list, then downloads one main image and
 * the icons one after another, each save starting the next download. The other components read
 * finalGames and the files under InHouse.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SocialPlatforms;
using System.Linq;
using System.IO;






public class DecideGame : MonoBehaviour {

	public static DecideGame instance;

	public string currentGameID;

	public List<GameData> finalGames = new List<GameData>();

	private int counter;
	
	public bool isLandscape;
	
	public int iconCount=2;
	
	// Use this for initialization
	void Start () {

		if((float)Screen.width/Screen.height>1.0f)
		{
			isLandscape = true;
		}
		
		// If the stored time of the last rotation start is from an earlier day, the rotation
		// restarts from the first game.
		if(Convert.ToDateTime(PlayerPrefs.GetString("InHouseAdTime",DateTime.Now.ToString())).Date != DateTime.Now.Date)
		{
			PlayerPrefs.SetInt("LastInHouseAdCount",0);	
		}
		
		if(Directory.Exists(Application.persistentDataPath + "/InHouse"))
		{
			// Removes images cached in an earlier run, so an old picture cannot be shown before
			// the new downloads finish.
			Directory.Delete(Application.persistentDataPath + "/InHouse",true);
		}
		
		if(!instance)
		{
			instance = this;
		}
	}
	

	public void StartDecideGames()
	{
		counter = 0;
		
		finalGames = new List<GameData>();
		
		for(int i=0;i<TextParser.instance.gameDataArray.Length;i++)
		{
			if(TextParser.instance.gameDataArray[i] != null && currentGameID != TextParser.instance.gameDataArray[i].game_id && TextParser.instance.gameDataArray[i].platform_android == "1")
			{
				finalGames.Add(TextParser.instance.gameDataArray[i]);
			}
		}
		
		int lastAdCount = PlayerPrefs.GetInt("LastInHouseAdCount",0);
		
		// Rotates the list left by the stored count: with five games and a count of 2, the list
		// starts at the third game and the first two move to the end.
		for(int j=0;j<lastAdCount;j++)
		{
			if(finalGames.Count>0)
			{
				GameData tempGame = finalGames[0];
				
				finalGames.RemoveAt(0);
				
				finalGames.Add(tempGame);
			}
		}
		
		if(lastAdCount == 0)
		{
			PlayerPrefs.SetString("InHouseAdTime",DateTime.Now.ToString());
		}
		
		// Advances the count for the next call and wraps it to 0 once it reaches the list size;
		// with three games a stored 2 becomes 3 and wraps to 0.
		if((++lastAdCount) >= finalGames.Count)
			lastAdCount = 0;
		
		PlayerPrefs.SetInt("LastInHouseAdCount",lastAdCount);
		
		if(iconCount>finalGames.Count)
		{
			iconCount = finalGames.Count;
		}
		
		counter = 0;
		
		if(finalGames.Count>0)
		{
			DownloadMainTexture();
		}else
		{
			transform.parent.gameObject.SetActive(false);
		}
	}
	
	
	
	void DownloadMainTexture()
	{
		if(isLandscape)
		{
			DownloadFile(finalGames[0].banner_image,"BannerImage.png");
		}else
		{
			DownloadFile(finalGames[0].full_screen_image,"PotraitImage.png");
		}
	}
	
	void DownloadIcons()
	{
		if(counter>=iconCount)
		{
			return;
		}
		
		// counter indexes both finalGames and the file name, so Icon0.png belongs to
		// finalGames[0]; the first call comes from SaveFile after the main image is saved.
		DownloadFile(finalGames[counter].icon_path,"Icon"+counter.ToString()+".png");
		counter++;
	}
	
	void DownloadFile(string imageURL,string fileSaveName)
	{
		StartCoroutine(DownloadTexture(imageURL,fileSaveName));
	}
	
	IEnumerator DownloadTexture(string url, string fileSaveName){
		
		WWW www = new WWW(url);
		
		yield return www;
		
		// On an error nothing is saved, so SaveFile never calls DownloadIcons and the rest of the
		// download chain stops.
		if(www.error == null)
		{		
			Texture2D texture = www.texture;
			
			SaveFile(texture,fileSaveName);
			
			Destroy(texture);
		}
	}
	
	void SaveFile(Texture2D image,string fileName)
	{
		byte[] bytes = image.EncodeToPNG();
		
		if(!Directory.Exists(Application.persistentDataPath + "/InHouse"))
		{
			Directory.CreateDirectory(Application.persistentDataPath + "/InHouse");
		}

		
		File.WriteAllBytes(Application.persistentDataPath + "/InHouse/"+fileName, bytes);
		
		DownloadIcons();
	}

}
