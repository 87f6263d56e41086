/*
 * Declares a serializable holder for a Texture2D image and a message string.
 */
using UnityEngine;
using SimpleJSON;


[System.Serializable]
public class TwiterShare
{
    public Texture2D twitterImage;
    public string message;
}
