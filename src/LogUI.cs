/*
 * Keeps an in-memory list of log entries and draws them on screen. Constructing a LogUI makes sure
 * one hidden, scene-persistent UILogPrinter exists and points it at this instance. Log adds
 * entries, and the printer's OnGUI draws them in a scroll view colored by type, with a smoothed
 * FPS readout and a Clear button that empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class LogUI
{
    internal struct LogElement
    {
        public LogType type;
        public string message;
    }
    /// <summary>
    /// Grows without limit until Clear is pressed.
    /// </summary>
    internal List<LogElement> mLines = new List<LogElement>();

    internal class UILogPrinter : MonoBehaviour
    {
        protected static UILogPrinter _instance = null;
        protected GUIStyle style = new GUIStyle() { fontSize = 20 };
        protected LogUI _log = null;
        protected Vector2 scrollPos = Vector2.zero;

        float fps = 0.0f;

        public static void Create(LogUI logUI)
        {
            // Only the first call creates the GameObject; later calls just retarget _log, so the
            // newest LogUI is the one drawn.
            if (null == _instance)
            {
                var instanceObj = new GameObject("UILogPrinter");
                DontDestroyOnLoad(instanceObj);
                instanceObj.hideFlags = HideFlags.HideInHierarchy;
                _instance = instanceObj.AddComponent<UILogPrinter>();
            }
            _instance._log = logUI;
        }

        void OnGUI()
        {
            if (_log != null)
            {
                // The returned position is stored so the user's scrolling carries over to the next
                // OnGUI call.
                scrollPos = GUILayout.BeginScrollView(scrollPos);
                var ctx = _log.GetContext();
                for (int i = 0; i < ctx.Count; ++i)
                {
                    var element = ctx[i];
                    switch (element.type)
                    {
                        case LogType.Warning:
                            style.normal.textColor = Color.yellow;
                            GUILayout.Label(ctx[i].message, style);
                            break;
                        case LogType.Log:
                            style.normal.textColor = Color.white;
                            GUILayout.Label(ctx[i].message, style);
                            break;
                        // Error, Exception and Assert all land here and show in red.
                        default:
                            style.normal.textColor = Color.red;
                            GUILayout.Label(ctx[i].message, style);
                            break;
                    }
                }
                GUILayout.EndScrollView();
                GUILayout.BeginHorizontal();
                //计算FPS
                float k = Time.deltaTime / (0.5f + Time.deltaTime);
                float currentFPS = 1.0f / Time.deltaTime;
                fps = Mathf.Lerp(fps, currentFPS, k);
                GUILayout.Label(string.Format("FPS: {0}", (int)fps));
                if (GUILayout.Button("Clear"))
                {
                    _log.mLines.Clear();
                }
                GUILayout.EndHorizontal();
            }
        }
    }
    public LogUI()
    {
        UILogPrinter.Create(this);
    }

    public void Log(LogType type, params object[] objs)
    {
        LogElement element = new LogElement();
        element.type = type;
        var builder = new StringBuilder();
        // The first object is always kept; later ones, such as the stack trace LogDebug passes,
        // are kept only for types other than Log and Warning.
        for (int i = 0; i < objs.Length; ++i)
        {
            if (i == 0)
            {
                builder.AppendLine(objs[i].ToString());
            }
            if (i > 0)
            {
                if (type == LogType.Log || type == LogType.Warning)
                {
                }
                else
                {
                    builder.AppendLine(objs[i].ToString());
                }
            }
        }
        element.message = builder.ToString();
        mLines.Add(element);
    }

    internal List<LogElement> GetContext()
    {
        // Returns the live list, so OnGUI sees new entries and Clear at once.
        return mLines;
    }
}
