using System.Collections.Generic;
using UnityEngine;

public class TexureResult:CustomYieldInstruction{
	public Texture texture=null; public Texture2D texture2D=null;
	public Texture result{ get { return texture; } }
	public string error=string.Empty;
	public bool isDone=false;
	/// <summary>
	/// A yield on this waits until isDone is set.
	/// </summary>
	public override bool keepWaiting{
		get { return !isDone; }
	}
}
