/*
 * Shows the cached full-screen ad once per run when its GameObject is enabled. OnEnable picks the
 * banner or portrait file by DecideGame's orientation, builds a sprite from it and stores the
 * first game's link. OnClick opens that link, and both OnClick and CloseButton destroy the parent
 * object, whose OnDestroy frees the texture and sprite.
 */
using UnityEngine;

using System.IO;
using UnityEngine.UI;

public class FullBanner_UnityUI : MonoBehaviour {

	string gameURL;

	Image _uiImage;
	Texture2D tex;

 	public GameObject BGObject;

	public GameObject closeButtonObject;

	void Start () {
	
	}
	
	public void OnEnable () {

		// The flag is reset to 0 in DownloadFile.Awake, so a second enable in the same run closes
		// the ad at once.
		if(PlayerPrefs.GetInt("InHouseAdShowed",0) == 1)
		{
			CloseButton();

			return;
		}
			
		
		if(DecideGame.instance && DecideGame.instance.finalGames.Count>0)
		{
			
			if(!_uiImage)
			{
				_uiImage = (Image)GetComponent(typeof(Image));
			}
			
			string finalFileName = string.Empty;
			
			if(DecideGame.instance.isLandscape)
			{
                
				_uiImage.rectTransform.sizeDelta = new Vector2(547.0f,308.0f);
                closeButtonObject.transform.localPosition = new Vector3(275.0f,155.0f,0.0f);
				
				finalFileName = Application.persistentDataPath+"/InHouse/BannerImage.png";
				
			}else
			{
                

                _uiImage.rectTransform.sizeDelta = new Vector2(366.0f,650.0f);
                closeButtonObject.transform.localPosition = new Vector3(183.0f,325.0f,0.0f);

                finalFileName = Application.persistentDataPath+"/InHouse/PotraitImage.png";
				
			}
			
			// If the image has not been saved yet, nothing is shown and the flag stays unset.
			if(Directory.Exists(Application.persistentDataPath+"/InHouse") && File.Exists(finalFileName))
			{
				
					byte[] fileData = File.ReadAllBytes(finalFileName);
					
                    // The 2x2 size is only a starting size; LoadImage resizes the texture to the
                    // PNG's dimensions.
                    tex = new Texture2D(2, 2);
					
                    tex.LoadImage(fileData);

                    _uiImage.enabled = true;
				
                    closeButtonObject.SetActive(true);
					
					BGObject.SetActive(true);
					
                   
					
                    _uiImage.sprite = Sprite.Create(tex,new Rect(0.0f,0.0f,tex.width,tex.height),new Vector2(0.5f,0.5f));
				

                

                // finalGames[0] is the entry whose image DecideGame downloaded, so the link
                // matches the picture.
                gameURL = DecideGame.instance.finalGames[0].redirect_url_android;
				
                
				gameObject.SetActive(true);
				
				PlayerPrefs.SetInt("InHouseAdShowed",1);
				
			}
    
    }
	
		
	}
    
    public void OnClick()
    {
        Application.OpenURL(gameURL);

		CloseButton();

    }

	public void CloseButton() {

		Destroy(transform.parent.gameObject);
	}

	void OnDestroy() {

		if(tex)
		{
			Destroy(_uiImage.sprite);
			Destroy(tex);
		}
	}
}
