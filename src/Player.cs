/*
 * One level's progress: its number, stars, high score, lock and background.
 */
public class Player
{
    public int Level;
    public int Stars;
    public int HighScore;
    public bool Locked;
    public int Background;
}
