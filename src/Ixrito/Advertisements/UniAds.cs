namespace Ixrito.Advertisements
{
	/// <summary>
	/// Ad placement ids: the interstitial after a game over and the rewarded item offer.
	/// </summary>
	public static class UniAds
	{
		public const string GAME_OVER = "video";
		public const string ITEM_OFFER = "rewardedVideo";
	}
}
