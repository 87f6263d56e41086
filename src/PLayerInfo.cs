/*
 * The level being played, set by Preload.
 */
public class PLayerInfo
{
    public static Player MapPlayer;
}
