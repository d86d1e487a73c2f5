/*
 * Counts how many holders share each Texture, creates empty textures, and defines texture metadata
 * and a yieldable texture-load result.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureCounter
{
	protected Dictionary<Texture,int> textureCounter = new Dictionary<Texture,int>();
	
	public TextureCounter(){}
	
	/// <summary>
	/// Returns true only when the count reaches zero and the entry is removed; null or untracked
	/// textures return false.
	/// </summary>
	public bool CountDown(Texture texture){
		if (null == texture) return false;
		if (!textureCounter.ContainsKey(texture)) return false;
		if (0 != --textureCounter[texture])
			return false;
		textureCounter.Remove(texture);
		return true;
	}
	
	/// <summary>
	/// A texture's first CountUp starts it at 1.
	/// </summary>
	public void CountUp(Texture texture){
		if (null == texture) return;
		if (textureCounter.ContainsKey(texture))
			textureCounter[texture]++;
		else
			textureCounter.Add(texture,1);
	}
}

public static class TextureUtil{
	/// <summary>
	/// Uses ETC_RGB4 without mipmaps; both sizes default to 0.
	/// </summary>
	public static Texture2D CreateEmptyTexture(int w=0,int h=0){
		Texture2D texture2D=null;
		texture2D = new Texture2D (w, h, TextureFormat.ETC_RGB4, false);
		texture2D.filterMode = FilterMode.Bilinear;
		texture2D.wrapMode = TextureWrapMode.Clamp;
		return texture2D;
	}
}

public class TextureInfo{
	public string url;
	public int hashCode;
	public int width;
	public int height;
	[LitJson.JsonIgnore]
	public byte[] data;
}
public class TexureResult:CustomYieldInstruction{
	public Texture texture=null; public Texture2D texture2D=null;
	public Texture result{ get { return texture; } }
	public string error=string.Empty;
	public bool isDone=false;
	/// <summary>
	/// A coroutine yielding this waits until isDone is set.
	/// </summary>
	public override bool keepWaiting{
		get { return !isDone; }
	}
}
