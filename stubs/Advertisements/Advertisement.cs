// Stand-in for the Unity ad service (UnityEngine.Advertisements), not the service itself: it shows
// no ad, prints what it was asked, and keeps no paid or watched state.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Initialize(string gameId)
		{
			Console.WriteLine("Advertisement.Initialize " + gameId);
		}

		public static void Show(string placementId)
		{
			Console.WriteLine("Advertisement.Show " + placementId);
		}

		public static class Banner
		{
			public static void Show(string placementId)
			{
				Console.WriteLine("Advertisement.Banner.Show " + placementId);
			}

			public static void Hide()
			{
				Console.WriteLine("Advertisement.Banner.Hide");
			}
		}
	}
}
