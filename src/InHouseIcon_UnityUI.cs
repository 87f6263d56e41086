/*
 * Shows one cached icon and opens its game's link on click. iconNumber selects both the Icon file
 * that DecideGame saved and the matching finalGames entry, so the two stay paired.
 */
using UnityEngine;

using System.IO;
using UnityEngine.UI;

using UnityEngine.Events;
using UnityEngine.EventSystems;


public class InHouseIcon_UnityUI : MonoBehaviour {

	string gameURL;

	Image _uiImage;
	Texture2D tex;
	
	public int iconNumber;
	
	void Start () {
	
	}

	void OnEnable()
	{
		if(DecideGame.instance && iconNumber<DecideGame.instance.finalGames.Count)
		{
			if(!_uiImage)
			{
				
				_uiImage = (Image)GetComponent(typeof(Image));
			}

			string finalFileName = Application.persistentDataPath+"/InHouse/Icon"+iconNumber.ToString()+".png";
			
			if(Directory.Exists(Application.persistentDataPath+"/InHouse") && File.Exists(finalFileName))
			{
				
				byte[] fileData = File.ReadAllBytes(finalFileName);
				
				// Each enable reloads the file, so the previous sprite and texture are destroyed
				// first.
				if(tex)
				{
					Destroy(_uiImage.sprite);
					Destroy(tex);
				}
				
				tex = new Texture2D(2, 2);
				
				tex.LoadImage(fileData);

				_uiImage.sprite = Sprite.Create(tex,new Rect(0.0f,0.0f,tex.width,tex.height),new Vector2(0.5f,0.5f));

				_uiImage.enabled = true;
				
			}else
			{
				// Icons at or beyond DecideGame.iconCount are never downloaded, so their images
				// stay hidden, though the link is still set.
				_uiImage.enabled = false;
			}
			
			gameURL = DecideGame.instance.finalGames[iconNumber].redirect_url_android;
		}
	}
	
	
	
	public void OnClick() {

		Application.OpenURL(gameURL);
	}
}
