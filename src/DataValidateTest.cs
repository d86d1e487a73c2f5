/*
 * Integration test that preloads a fixed set of data requests and then checks that every path
 * named in the configured controller config files resolves to a non-null value in VRData. Start
 * launches CheckAccessiblity, which runs the non-list configs first and the list configs second,
 * each through CheckConfigFile. Each call waits until its check has finished before the next
 * config starts. CheckRequest records each unreachable path in the shared failPaths list. A
 * non-empty list at the end dumps the whole "Data" tree to a log file, prints the failures and
 * fails the test; otherwise the test passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SoccerVR;
using SoccerVR.LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Data validate test.
/// 需要绑定到场景关键Object上(eg:MainCanvas)
/// </summary>
public class DataValidateTest : MonoBehaviour {
	/// <summary>
	/// 参列表
	/// </summary>
	private string URLParameter = "?MatchID=2";

	/// <summary>
	/// 非list控制结构
	/// </summary>
	public string[] ConfigDataValidate;

	/// <summary>
	/// list控制结构
	/// </summary>
	public string[] ConfigDataListValidate;

	/// <summary>
	/// 预加载的数据请求
	/// </summary>
	public string[] PreloadRequest = {
		"Data/GameInformation/RealTime/Pull/Scoreboard",
		"Data/GameInformation/RealTime/Pull_Push/TeamInformation",
		"Data/GameInformation/RealTime/Pull_Push/TeamPlayerInformation",
		"Data/GameInformation/RealTime/Pull/Statistic",
		"Data/GameInformation/Initial"
	};

	/// <summary>
	/// 校验文件路径前缀
	/// </summary>
	public string ValidateListFilePathPrifix = "Config/";



	/// <summary>
	/// Collects one "path @ config file" entry per failed lookup, across every config checked in
	/// the run.
	/// </summary>
	private List<string> failPaths = new List<string>();

	// Use this for initialization
	void Start() {
		StartCoroutine(CheckAccessiblity());
	}

	private IEnumerator CheckConfigFile(string configFileName, bool isList) {
		Debug.Log("Check Config File : " + configFileName);
		JsonData configContainer = ControllerHelper.ReadContorllerConfig(configFileName);
		// The config's first element is read positionally: [0] is the element root, [1] the list
		// of entries and [2] an object holding RefreshElementRoot.
		string elementRoot = (string)configContainer[0][0];
		string refreshElementRoot = (string)configContainer[0][2]["RefreshElementRoot"];
		JsonData list = configContainer[0][1];
		bool finish = false;
		try {
			// With a refresh root, the check is deferred until the listener on elementRoot fires
			// after the refresh. The listener, not this method, then sets finish.
			if (!string.IsNullOrEmpty(refreshElementRoot)) {
				Action<string> globalListener = (eventPath) => {
					CheckRequest(list, elementRoot, configFileName, isList);
					finish = true;
				};
				VRSingleton<VRData>.Instance.RegisterListener(elementRoot, globalListener);
				VRSingleton<VRData>.Instance.RefreshData(refreshElementRoot,null);
			}
			else {
				CheckRequest(list, elementRoot, configFileName, isList);
				finish = true;
			}
		}
		catch (Exception e) {
			// If the config cannot be read or the refresh cannot be set up, only the refresh root
			// is recorded, not the individual paths.
			failPaths.Add("request " + refreshElementRoot + " @  " + configFileName);
			finish = true;
		}
		// Holds the outer coroutine until the check has run, synchronously or through the
		// listener.
		yield return new WaitUntil(() => finish);
	}

	public void CheckRequest(JsonData data, string elementRoot, string configFileName, bool isList) {
		for (int i = 0; i < data.Count; i++) {
			string requestPath;
			if (isList) {
				// For lists only the first element is probed: root "Data/X" with entry "Name"
				// gives "Data/X/0/Name".
				requestPath = elementRoot + "/0/" + (string)(data[i][0]);
			}
			else {
				// No separator is added here, so each entry must carry its own leading "/".
				requestPath = elementRoot + (string)(data[i][0]);
			}
			try {
				object result = VRData.Instance.GetResultWithPath(requestPath);
				// A null result is turned into an exception so it is recorded the same way as a
				// failed lookup.
				if (result == null) {
					throw new Exception();
				}
				else {
					Debug.Log("Check Request succee : " + requestPath + " " + result);
				}
			}
			catch (System.Exception e) {
				failPaths.Add(requestPath + "  @  " + configFileName);
			}
		}
	}

	IEnumerator CheckAccessiblity() {
	
		
		//设置URL 参数
		VRData.Instance.SetURLParameter(URLParameter);
		//开始预加载
		TimerExecutor.TimeProducer = TimerExecutor.GetNowLocalUnixTime; 
		yield return VRData.Instance.WaitForPullData(PreloadRequest);
		
		//检查非List结构
		yield return 1;
		
		for (int index = 0; index < ConfigDataValidate.Length; ++index) {
			string configName = ConfigDataValidate[index];
			string configFilename = ValidateListFilePathPrifix + configName;
			yield return CheckConfigFile(configFilename,false);
		}
		for (int index = 0; index < ConfigDataListValidate.Length; ++index) {
			string configName = ConfigDataListValidate[index];
			string configFilename = ValidateListFilePathPrifix + configName;
			yield return CheckConfigFile(configFilename,true);
		}
		
		yield return 1;
		
		//单元测试结果
		if (failPaths.Count != 0) {
			// On failure the full "Data" tree is written to Dump.log in the streaming assets
			// folder.
			string dumpStr = VRSingleton<VRData>.Instance.GetResultWithPath("Data").ToString();
			File.WriteAllText(Path.Combine(Application.streamingAssetsPath,"Dump.log"),dumpStr);
			PrintResults();
			IntegrationTest.Fail(); //Display Failure
		}
		else {
			IntegrationTest.Pass(); //Display Success
		}
	}
	
	
	private void PrintResults() {
		foreach (string item in this.failPaths) {
			Debug.LogError("[DataValidateTest] Can not access path : " + item);
		}
	}
}
