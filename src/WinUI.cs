/*
 * Runs the level-complete screen. Start updates the high score, works out stars from score against
 * level, may show the rate prompt, and awards one random item in PlayerPrefs. It then starts the
 * star and score animation, unlocks a level entry and saves the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinUI : MonoBehaviour
{
    public GameObject[] Star;
    public Text[] UIText;
    private int currentCoins;

    int star;

    public Sprite[] spriteItem;
    public Image imgItem;
    public GameObject RateUs;
    int countStep = 0;
    int shownScore = 0;
    // Use this for initialization
    void Start()
    {
        SetHiScore();
        SetStars();
        SaveData();
    }


    public void rateUsLink()
    {
        PlayerPrefs.SetInt("rateus", 1);
        Application.OpenURL("market://details?id=" + "com.meldedor.crystalbirdsrescue");
    }

    private void SetStars()
    {
        // The thresholds scale with the level. On level 4, a score above 20000 gives 3 stars,
        // above 10000 gives 2, and anything else gives 1. The stored star count only ever rises.
        star = 1;
        if (GameController.action.Score > 5000 * PLayerInfo.MapPlayer.Level)
        {
            star = 3;
        }
        else if (GameController.action.Score > 5000 * PLayerInfo.MapPlayer.Level / 2)
        {
            star = 2;
        }
        if (star > PLayerInfo.MapPlayer.Stars)
        {
            PLayerInfo.MapPlayer.Stars = star;
        }
        // The prompt appears on every fifth level until rateUsLink stores the rateus flag.
        if (PlayerPrefs.GetInt("rateus", 0) == 0)
        {
            if (PLayerInfo.MapPlayer.Level % 5 == 0)
            {
                RateUs.SetActive(true);
            }
        }
        // Integer Random.Range excludes its maximum, so ran is 1 to 39. Items 0 to 2 each get 10
        // values and item 3 gets 9.
        int ran = Random.Range(1, 40);
        imgItem.gameObject.SetActive(true);
        if (ran > 0 && ran < 11)
        {
            imgItem.sprite = spriteItem[0];
            PlayerPrefs.SetInt(Valuables.KEYITEM[0], PlayerPrefs.GetInt(Valuables.KEYITEM[0], 0) + 1);
        }
        else if (ran > 10 && ran < 21)
        {
            imgItem.sprite = spriteItem[1];
            PlayerPrefs.SetInt(Valuables.KEYITEM[1], PlayerPrefs.GetInt(Valuables.KEYITEM[1], 0) + 1);
        }
        else if (ran > 20 && ran < 31)
        {
            imgItem.sprite = spriteItem[2];
            PlayerPrefs.SetInt(Valuables.KEYITEM[2], PlayerPrefs.GetInt(Valuables.KEYITEM[2], 0) + 1);
        }
        else
        {
            imgItem.sprite = spriteItem[3];
            PlayerPrefs.SetInt(Valuables.KEYITEM[3], PlayerPrefs.GetInt(Valuables.KEYITEM[3], 0) + 1);
        }
        StartCoroutine(ShowStar(star));
    }

    private IEnumerator ShowStar(int star)
    {
        yield return new WaitForSeconds(0.5f);
        transform.GetChild(0).gameObject.SetActive(true);
        for (int i = 0; i < star; i++)
        {
            Star[i].SetActive(true);
            SoundController.Sound.Play((int)SoundEffectType.WinStar);
            yield return new WaitForSeconds(0.5f);
        }
        // Counts up in 20 steps of Score/20, one every 0.1 s. Integer division drops the
        // remainder, so a score of 1234 reaches 1220 before the exact score is written. countStep
        // and shownScore live on the instance, so the count-up runs once per instance.
        while (countStep < 20)
        {
            countStep++;
            shownScore += GameController.action.Score / 20;
            UIText[1].text = shownScore.ToString();
            yield return new WaitForSeconds(0.1f);
        }
        UIText[1].text = GameController.action.Score.ToString();
    }

    private void SetHiScore()
    {
        if (GameController.action.Score > PLayerInfo.MapPlayer.HighScore)
        {
            PLayerInfo.MapPlayer.HighScore = GameController.action.Score;
        }
        UIText[0].text = PLayerInfo.MapPlayer.HighScore.ToString();
    }

    /// <summary>
    /// Unlocks the DataLoader.MyData entry at index Level when Level is below 200, then writes
    /// MapPlayer through PlayerUtils.Update.
    /// </summary>
    public void SaveData()
    {
        if (PLayerInfo.MapPlayer.Level < 200)
            DataLoader.MyData[PLayerInfo.MapPlayer.Level].Locked = false;
        new PlayerUtils().Update(PLayerInfo.MapPlayer);
    }
}
