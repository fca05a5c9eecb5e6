/*
 * Tracks when each rewarded-video location was last shown, to enforce per-location cooldowns. It
 * also relays reward events from AdEvents together with the location that was shown. OnStart must
 * run before any reward is relayed, and OnDestroy detaches the same three handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class RewardVideoStateManager
{
	private Dictionary<string, DateTime> locationSatrtTimeMap = new Dictionary<string, DateTime> ();
	private event Action<string, RewardVideoPlacement> _OnRewardedVideoAdRewardedEvent;
	/// <summary>
	/// Only the latest location is kept, so a reward is credited to whichever ShowRewardVideo call
	/// came last.
	/// </summary>
	private string currentLocation;

	public void OnStart(){
		AdEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewarded;
		AdEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosed;
		AdEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoAdShowFailed;
	}

	public void OnDestroy(){
		AdEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewarded;
		AdEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosed;
		AdEvents.onRewardedVideoAdShowFailedEvent -= OnRewardedVideoAdShowFailed;
	}

	/// <summary>
	/// Records the show time only; no ad is displayed here.
	/// </summary>
	public void ShowRewardVideo(string location){
		currentLocation = location;
		if (locationSatrtTimeMap.ContainsKey (location)) {
			locationSatrtTimeMap[location] = DateTime.Now;
		} else {	
			locationSatrtTimeMap.Add (location, DateTime.Now);
		}
	}

	/// <summary>
	/// A location that was never shown is available. Otherwise it becomes available once the
	/// elapsed seconds strictly exceed cdTime: shown at t=0 with cdTime 30, it returns false at
	/// t=30 and true at t=31.
	/// </summary>
	public bool IsLocationAvalible(string location,int cdTime){
		if (!locationSatrtTimeMap.ContainsKey (location)) {
			return true;
		}
		return DateTime.Now.Subtract (locationSatrtTimeMap [location]).TotalSeconds > cdTime;
	}

	public event Action<string, RewardVideoPlacement> OnRewardedVideoAdRewardedEvent
	{
		// Adds a handler only if it is not already in the invocation list, and removes it only if
		// present. A delegate subscribed twice therefore fires once per reward.
		add { if( _OnRewardedVideoAdRewardedEvent == null || !_OnRewardedVideoAdRewardedEvent.GetInvocationList().Contains( value ) ) _OnRewardedVideoAdRewardedEvent += value; }
		remove { if( _OnRewardedVideoAdRewardedEvent != null && _OnRewardedVideoAdRewardedEvent.GetInvocationList().Contains( value ) ) _OnRewardedVideoAdRewardedEvent -= value; }
	}

	void OnRewardedVideoAdClosed (){

	}

	void OnRewardedVideoAdShowFailed(AdError error){

	}

	void OnRewardedVideoAdRewarded (RewardVideoPlacement placement){
		if (_OnRewardedVideoAdRewardedEvent != null) {
			_OnRewardedVideoAdRewardedEvent (currentLocation, placement);
		}
	}

}
