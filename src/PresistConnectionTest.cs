/*
 * Scene that installs a timer source twenty years ahead and registers listeners on six paths under
 * Data/GameInformation/RealTime/Push. Each listener writes its path and the received value into
 * the same Text field, so the latest push replaces whatever was shown before. The BaseScene
 * lifecycle overrides do nothing, and Wait finishes without yielding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SoccerVR;
using UnityEngine;
using UnityEngine.UI;

public class PresistConnectionTest : BaseScene<PresistConnectionTest> {
	[SerializeField] private Text MessageFromPlugin;
	public override IEnumerator Wait() {
		yield break;
	}

	protected override void OnLoaded() {
	}

	protected override void OnPreload() {
	}

	protected override void OnUnload() {
	}

	// Use this for initialization
	void Start() {
		// Must run before anything reads TimerExecutor.TimeProducer for this scene's values to use
		// the shifted clock.
		TimerExecutor.TimeProducer = GetLongTimeLater;
		VRSingleton<VRData>.Instance.RegisterListener("Data/GameInformation/RealTime/Push/GameScore",
			(str) => { MessageFromPlugin.text = string.Format("Path is: {0} \n corrasponding value is: {1} \n↓↓↓↓↓↓↓↓↓↓↓↓↓↓\n↓↓↓↓↓↓↓↓↓↓↓↓↓↓\n", "Data/GameInformation/RealTime/Push/GameScore", str); });
		VRSingleton<VRData>.Instance.RegisterListener("Data/GameInformation/RealTime/Push/Referee",
			(str) => { MessageFromPlugin.text = string.Format("Path is: {0} \n corrasponding value is: {1} \n↓↓↓↓↓↓↓↓↓↓↓↓↓↓\n↓↓↓↓↓↓↓↓↓↓↓↓↓↓\n", "Data/GameInformation/RealTime/Push/Referee", str); });
		VRSingleton<VRData>.Instance.RegisterListener("Data/GameInformation/RealTime/Push/Message",
			(str) => { MessageFromPlugin.text = string.Format("Path is: {0} \n corrasponding value is: {1} \n↓↓↓↓↓↓↓↓↓↓↓↓↓↓\n↓↓↓↓↓↓↓↓↓↓↓↓↓↓\n", "Data/GameInformation/RealTime/Push/Message", str); });
		VRSingleton<VRData>.Instance.RegisterListener("Data/GameInformation/RealTime/Push/GameTime",
			(str) => { MessageFromPlugin.text = string.Format("Path is: {0} \n corrasponding value is: {1} \n↓↓↓↓↓↓↓↓↓↓↓↓↓↓\n↓↓↓↓↓↓↓↓↓↓↓↓↓↓\n", "Data/GameInformation/RealTime/Push/GameTime", str); });
		VRSingleton<VRData>.Instance.RegisterListener("Data/GameInformation/RealTime/Push/GameState",
			(str) => { MessageFromPlugin.text = string.Format("Path is: {0} \n corrasponding value is: {1} \n↓↓↓↓↓↓↓↓↓↓↓↓↓↓\n↓↓↓↓↓↓↓↓↓↓↓↓↓↓\n", "Data/GameInformation/RealTime/Push/GameState", str); });
		VRSingleton<VRData>.Instance.RegisterListener("Data/GameInformation/RealTime/Push/Director",
			(str) => { MessageFromPlugin.text = string.Format("Path is: {0} \n corrasponding value is: {1} \n↓↓↓↓↓↓↓↓↓↓↓↓↓↓\n↓↓↓↓↓↓↓↓↓↓↓↓↓↓\n", "Data/GameInformation/RealTime/Push/Director", str); });
	}

	long GetLongTimeLater() {
		// Returns Windows file time, counted in 100-nanosecond ticks since 1601 in UTC. This is a
		// different unit from the Unix milliseconds produced by TestTimer.GetTimer.
		return DateTime.Now.AddYears(20).ToFileTimeUtc();
	}

	// Update is called once per frame
	void Update() {}

	protected override void OnSceneReturn() {
	}
}
