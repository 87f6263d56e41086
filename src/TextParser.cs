/*
 * Turns the downloaded JSON text into GameData records and starts DecideGame's selection.
 * ParseTextFile expects an array of objects and copies each known key into a GameData. It then
 * calls StartDecideGames and destroys its own GameObject.
 */
using System;
using System.Collections.Generic;

using System.Collections;

using UnityEngine;

using MiniJSON;


public class TextParser: MonoBehaviour {


	public static TextParser instance;

	public GameData[] gameDataArray;
	
	void Start () { 
		
		
		if(!instance)
		{
			instance = this;
		}
	}
	
	
	public void ParseTextFile(string txt)
	{
		// The text must be a JSON array whose elements are objects; the casts here and below
		// assume that shape.
		IList jsonList = (IList)Json.Deserialize(txt);
		
		
		gameDataArray = new GameData[jsonList.Count];
			
			for(int i=0;i<jsonList.Count;i++)
			{
				IDictionary gamesDictionary = (IDictionary)jsonList[i];
				
				
				GameData temp = new GameData();
				
				if(gamesDictionary.Contains("id"))
				{
					// Each value that is present must be a JSON string for this cast; an absent
					// key leaves the field null.
					temp.id = (string)gamesDictionary["id"];
				}
				if(gamesDictionary.Contains("game_id"))
				{
					temp.game_id = (string)gamesDictionary["game_id"];
				}else
				{
					// Entries without game_id are skipped, which leaves a null slot at index i;
					// StartDecideGames filters those slots out.
					continue;
				}
				if(gamesDictionary.Contains("name"))
				{
					temp.name = (string)gamesDictionary["name"];
				}
				
				if(gamesDictionary.Contains("platform_iphone"))
				{
					temp.platform_iphone = (string)gamesDictionary["platform_iphone"];
				}
				
				if(gamesDictionary.Contains("platform_android"))
				{
					temp.platform_android = (string)gamesDictionary["platform_android"];
				}
				
				if(gamesDictionary.Contains("platform_windows"))
				{
					temp.platform_windows = (string)gamesDictionary["platform_windows"];
				}
				
				if(gamesDictionary.Contains("banner_image"))
				{
					temp.banner_image = (string)gamesDictionary["banner_image"];
				}
				
				if(gamesDictionary.Contains("full_screen_image"))
				{
					temp.full_screen_image = (string)gamesDictionary["full_screen_image"];
				}
				
				if(gamesDictionary.Contains("icon_path"))
				{
					temp.icon_path = (string)gamesDictionary["icon_path"];
				}
				
				if(gamesDictionary.Contains("redirect_url_iphone"))
				{
					temp.redirect_url_iphone = (string)gamesDictionary["redirect_url_iphone"];
				}
				
				if(gamesDictionary.Contains("redirect_url_android"))
				{
					temp.redirect_url_android = (string)gamesDictionary["redirect_url_android"];
				}
				
				if(gamesDictionary.Contains("redirect_url_windows"))
				{
					temp.redirect_url_windows = (string)gamesDictionary["redirect_url_windows"];
				}
				
				
				gameDataArray[i] = temp;
				
			}
			
			// StartDecideGames copies the entries it keeps into finalGames, so destroying this
			// object afterwards does not change what the ad components read.
			DecideGame.instance.StartDecideGames();
		
		Destroy(gameObject);
			
			
	}
}
