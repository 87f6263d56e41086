/// <summary>
/// Record for one promoted game, filled by TextParser from JSON keys of the same names; every field
/// is a string, including the platform flags.
/// </summary>
public class GameData
{
	
		public string id;
		public string game_id;
		public string name;
		public string platform_iphone;
		public string platform_android;
		public string platform_windows;
		
		public string banner_image;
		public string full_screen_image;
		public string icon_path;
		
		public string redirect_url_iphone;
		public string redirect_url_android;
		public string redirect_url_windows;
}
