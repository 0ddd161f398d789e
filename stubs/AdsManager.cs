// Stand-in for the ad service: there is no ad to show, so a rewarded video counts as watched.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour {

	public static AdsManager Instance;

	private void Awake()
	{
		Instance = this;
	}

	public void ShowRewardedVideo(Action onWatched)
	{
		onWatched();
	}
}
