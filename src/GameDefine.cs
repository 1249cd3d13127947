namespace GameDefine
{
	/// <summary>
	/// One entry of the more-games list: the store id after "com" (".maker.game"), its banner
	/// image and its title.
	/// </summary>
	public class iGameMoreInfo
	{
		public string AppID = string.Empty;
		public string ImageURL = string.Empty;
		public string Title = string.Empty;
	}
}
