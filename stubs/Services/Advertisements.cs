// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): a video is ready and watched to the end unless Advertisement_Settings says otherwise.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public enum PlacementState { Ready, NotAvailable, Disabled, Waiting, NoFill }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement_Settings
	{
		public static bool Ready = true;
		public static ShowResult Result = ShowResult.Finished;
	}

	public static class Advertisement
	{
		public static bool IsReady() => Advertisement_Settings.Ready;
		public static bool IsReady(string placementId) => Advertisement_Settings.Ready;

		public static PlacementState GetPlacementState() => Advertisement_Settings.Ready ? PlacementState.Ready : PlacementState.NoFill;
		public static PlacementState GetPlacementState(string placementId) => GetPlacementState();

		/// <summary>
		/// Here the callback runs at once inside Show, whereas the real SDK calls it only after the
		/// ad closes.
		/// </summary>
		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = Advertisement_Settings.Ready ? Advertisement_Settings.Result : ShowResult.Failed;
			System.Console.WriteLine("ads: unity video " + placementId + " -> " + result + (Advertisement_Settings.Ready ? "" : " (not ready)"));
			showOptions?.resultCallback?.Invoke(result);
		}
	}
}
