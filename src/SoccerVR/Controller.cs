/*
 * Binds child UI widgets to values in the shared VRData store, using a JSON config that names each
 * widget, its component type and its data path. On its first enable, Controller reads the config
 * through ControllerHelper. The element root is taken from data[0][0], the mapping list from
 * data[0][1] and the refresh path from data[0][2]["RefreshElementRoot"]. It then builds one
 * WidgetMappping per widget that resolves. Each VRData event under the element root triggers
 * UpdateView, and so does each tick of ControllerReflusher. UpdateView has every mapping read its
 * value at elementRoot + path and push it into a Text, a RawImage texture load or a nested
 * IController. The listener is registered in OnEnable and removed in OnDisable, so the two must
 * use the same elementRoot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SoccerVR.LitJson;
using UnityEngine;
using UnityEngine.UI;
using UIController;

namespace SoccerVR{
	
	/// <summary>
	/// Config loading, listener registration and the widget list all live on this component, so
	/// ControllerReflusher and nested widgets drive it only through UpdateView.
	/// </summary>
	public sealed class Controller : MonoBehaviour, IController {
		public bool updateViewOnEnable = true;
		
		public string configFileName;
		
		[HideInInspector]
		public string elementRoot = null;
		
		[HideInInspector]
		public string refreshPath = null;
		
		private bool reflushOnEnable = false;
		
		private List<WidgetMappping> widgets = new List<WidgetMappping>();
		
		public void OnEnable() {
			// The config is parsed only while the widget list is empty, so it normally loads once.
			// A config that yields no resolvable widgets is read again on every enable.
			if(widgets.Count <= 0) {
				
				JsonData data = ControllerHelper.ReadContorllerConfig(configFileName);
				
				elementRoot = (string) data[0][0];
				refreshPath = (string) data[0][2]["RefreshElementRoot"]; 
				ControllerHelper.CreateControllerModels(data[0][1], this.transform, ref widgets);
			}
			
			// Registration is keyed by elementRoot, and OnDisable removes it with the same key, so
			// changing elementRoot while enabled would leave the old listener registered.
			VRSingleton<VRData>.Instance.RegisterListener(elementRoot, OnEvent);
				
			if(!string.IsNullOrEmpty(refreshPath) && reflushOnEnable){
				VRSingleton<VRData>.Instance.RefreshData(refreshPath, null);
			}
			
			if(!string.IsNullOrEmpty(elementRoot) && updateViewOnEnable){
				UpdateView(null, string.Empty);
			}
		}

		private void OnEvent(string eventPath) {
			UpdateView(null,string.Empty);
		}

		public void OnDisable() {
			// While the app is quitting the singleton is not touched, and the listener is simply
			// left in place.
			if(!VRSingleton<VRData>.IsAppQuitting)
				VRSingleton<VRData>.Instance.UnregisterListener(elementRoot, OnEvent);
		}
		
		public void UpdateView(System.Object obj, string extra) {
			if(widgets.Count < 0) return;
			
			for(int i = 0; i < widgets.Count; ++i) {
				WidgetMappping widget = widgets[i];
				// CreateControllerModels already drops unresolved widgets, but a component
				// destroyed later compares equal to null through Unity's overloaded ==, so it is
				// skipped here.
				if(null == widget.widget) {
					continue;
				}
				widget.UpdateWidget(elementRoot);
			}
		}
	}
	
	[RequireComponent(typeof(Controller))]
	public class ControllerReflusher : MonoBehaviour{
		protected Controller controller;
		public float timer = 1f;
		
		void Awake(){
			controller = GetComponent<Controller>();
		}
		
		void OnEnable(){
			StartCoroutine(Reflush());
		}
		
		
		/// <summary>
		/// The first refresh comes one timer period after enabling, not immediately. The
		/// WaitForSeconds is built once, so a change to timer takes effect only when the coroutine
		/// restarts on the next enable.
		/// </summary>
		private IEnumerator Reflush(){
			WaitForSeconds wfs = new WaitForSeconds(timer);
			while(true){
				yield return wfs;
				controller.UpdateView(null,string.Empty); 
			}
		}
	}
	
	public struct WidgetMappping {
        public string path;
        public string type;
        public string widgetName;
        public Component widget;
		public string extra;

		// 更新Widget内容
		public void UpdateWidget(string elementRoot) {
			// The mapping path is appended directly, so any separator must already be in one of
			// the two strings; for example "Data/Match" + "/Score" gives "Data/Match/Score".
			string path = elementRoot +  this.path;
			System.Object obj = VRSingleton<VRData>.Instance.GetResultWithPath(path);
			switch(type) {
			case "Text":
				    Text text = (Text)widget;
					// A missing value clears the text instead of leaving the old one.
					text.text = obj != null ? obj.ToString() : string.Empty;
				break;
			case "RawImage":
				// Only a non-empty string value starts a load. Anything else leaves the current
				// texture unchanged. extra only picks the fallback texture: "landscape" uses
				// DefaultCommon and every other value uses DefaultIcon.
				string tptUrl = obj as string;
				if (!string.IsNullOrEmpty(tptUrl))
				{
					if ("head".Equals(extra)) {
						UIHandler<UITextureHandler>.Get(widget.gameObject).Load(tptUrl, @"Texture\DefaultIcon");
					} else if ("icon".Equals(extra)) {
						UIHandler<UITextureHandler>.Get(widget.gameObject).Load(tptUrl, @"Texture\DefaultIcon");
					} else if ("landscape".Equals(extra)) {
						UIHandler<UITextureHandler>.Get(widget.gameObject).Load(tptUrl, @"Texture\DefaultCommon");
					} else {
						UIHandler<UITextureHandler>.Get(widget.gameObject).Load(tptUrl, @"Texture\DefaultIcon");
					}
				}
				break;
				// Any other type name must resolve to a component implementing IController, or
				// this cast throws InvalidCastException.
				default: 
				((IController)widget).UpdateView(obj, extra);
				break;
			}
		}
	}
	
	public class ControllerHelper {
		public static JsonData ReadContorllerConfig(string configFileName) {
    		// Both a missing asset and a file that is empty or whitespace-only after Trim raise
    		// NullReferenceException, which surfaces in Controller.OnEnable.
    		TextAsset textAsset = AssetManager.Load<TextAsset>(configFileName);
    		if(null == textAsset) throw new NullReferenceException(string.Format("Controller ConfigFile:{0} NOT EXIST!", configFileName));
    		string content = textAsset.text.Trim();
    		if(string.IsNullOrEmpty(content)) throw new NullReferenceException(string.Format("Controller ConfigFile:{0} IS EMPTY!", configFileName));

    		return JsonMapper.ToObject(content);
		}
		
		public static Component GetControllerByType(GameObject obj, string type, bool autoAdd = false) {
        	if(null == obj) return null;
	    	// Lookup is by type name. With autoAdd the name must also resolve through
	    	// Type.GetType, and the error is logged only when autoAdd is false.
	    	Component t = obj.GetComponent(type);
	    	if(null == t) {
	    		if (autoAdd) {
	    			t = obj.AddComponent(System.Type.GetType(type));
		    	}
	    	}

			if(null == t && !autoAdd) { 
				Debug.LogError("Can not get controller ", obj);
			}
	    	return t;
    	}
		
		/// <summary>
        /// Creates the controller models(Data View Mapping.zh-cn)
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="parent">Parent.</param>
        /// <param name="result">Result.</param>
        public static void CreateControllerModels(JsonData data, Transform parent, ref List<WidgetMappping> result) {
			// Each entry is an array of [path, type, widgetName, optional extra]. Entries whose
			// child or component cannot be found are logged and skipped, so result may end up
			// shorter than data. Entries are appended without clearing result first.
			if (data == null || parent == null) return;
			
			for (int i = 0; i < data.Count; ++i) {
				WidgetMappping mapping = new WidgetMappping();
				mapping.path =  ((string)data[i][0]);
				mapping.type = ((string)data[i][1]);
				mapping.widgetName = ((string)data[i][2]);
				
				if(data[i].Count>3){
					mapping.extra =((string)data[i][3]);
				}
				
				var child = parent.FindChildRecursively(mapping.widgetName);
				
				if(null == child) {
					Debug.LogError("添加Widget元素 Failed. can not find widget. " + mapping.path + "," + mapping.type + "," + mapping.widgetName, parent);
					continue;
				}
				
				mapping.widget = GetControllerByType(child.gameObject, mapping.type);
				
				if(null == mapping.widget) {
					Debug.LogError("添加Widget元素 Failed. can not find widget component. " + mapping.path + "," + mapping.type + "," + mapping.widgetName, parent);
					continue;
				}
				
				result.Add(mapping);
			}
		}
	}

}
