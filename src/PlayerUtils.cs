/*
 * Keeps the 200 levels' progress in PlayerPrefs, one "stars,highscore,locked,background" entry a
 * level. Level 1 starts unlocked.
 */
using UnityEngine;

/// <summary>
/// Loads and saves all 200 levels' progress as one PlayerPrefs string: entries are joined by ';'
/// and each holds stars, high score, lock flag (1 or 0) and background, joined by ','. Load fills
/// in defaults for missing entries, and Update writes one level into DataLoader.MyData before
/// saving the whole array.
/// </summary>
public class PlayerUtils
{
    const string KEY = "PLAYERS";

    public Player[] Load()
    {
        Player[] players = new Player[200];
        // With no saved key this splits to one empty entry, so every level keeps its defaults:
        // level 1 unlocked, the others locked, with zero stars, score and background.
        string[] saved = PlayerPrefs.GetString(KEY, "").Split(';');
        for (int i = 0; i < players.Length; i++)
        {
            players[i] = new Player { Level = i + 1, Locked = i > 0 };
            if (i < saved.Length && saved[i] != "")
            {
                string[] v = saved[i].Split(',');
                // An entry with a non-number or fewer than four fields throws here instead of
                // falling back to defaults.
                players[i].Stars = int.Parse(v[0]);
                players[i].HighScore = int.Parse(v[1]);
                players[i].Locked = v[2] == "1";
                players[i].Background = int.Parse(v[3]);
            }
        }
        return players;
    }

    public void Save(Player[] players)
    {
        string[] entries = new string[players.Length];
        for (int i = 0; i < players.Length; i++)
        {
            // For example, 3 stars, a score of 1200, unlocked and background 2 give "3,1200,0,2".
            entries[i] = players[i].Stars + "," + players[i].HighScore + "," + (players[i].Locked ? 1 : 0) + "," + players[i].Background;
        }
        PlayerPrefs.SetString(KEY, string.Join(";", entries));
        PlayerPrefs.Save();
    }

    // Stores p as its level's entry and saves them all.
    public void Update(Player p)
    {
        // Levels start at 1, so level 1 goes in slot 0, and the save writes the whole array, not
        // just this entry.
        DataLoader.MyData[p.Level - 1] = p;
        Save(DataLoader.MyData);
    }
}
