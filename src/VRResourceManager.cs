/*
 * Single entry point that routes each load and unload to the UI, normal or audio manager, chosen
 * by the runtime type of the resource descriptor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using RallaLia.ResourceManage;

public class VRResourceManager : Singleton<VRResourceManager> {

	UIResourceManager uiRes = new UIResourceManager();
	NormalResourceManager normalRes = new NormalResourceManager();
	AudioResourceManager audioRes = new AudioResourceManager();

	public VRResourceManager()
	{

	}

	/// <summary>
	/// Starts asset bundle initialization early, so later bundle loads do not have to do it on
	/// demand.
	/// </summary>
	public void Init()
	{
        if (normalRes != null)
        {
            StartCoroutine(normalRes.Init());//这里初始化normalResource.
        }

	}
	/// <summary>
	/// A descriptor that is none of the three types gets null back.
	/// </summary>
	public UnityEngine.Object Load(BaseResource resource)
	{
		UnityEngine.Object resObj = null;
		if (resource is UIResource)
		{

			resObj = uiRes.Load(resource);
		}
		else if (resource is NormalResource)
		{

			resObj = normalRes.Load(resource);
		}
		else if (resource is AudioResource)
		{
			resObj = audioRes.Load(resource);
		}
		return resObj;
	}
	/// <summary>
	/// Returns the chosen manager's coroutine without starting it, so the caller must run it, e.g.
	/// with StartCoroutine. An unknown descriptor type gives null.
	/// </summary>
	public IEnumerator LoadAsync (BaseResource resource ,Func<float,ulong,float> progress=null){
		IEnumerator result = null;
		if (resource is UIResource)
		{

			result = uiRes.LoadAsync(resource,progress);
		}
		else if (resource is NormalResource)
		{

			result = normalRes.LoadAsync(resource, progress);
		}
		else if (resource is AudioResource)
		{
			result = audioRes.LoadAsync(resource,progress);
		}

		return result;
	}
	public bool UnLoad(BaseResource resource)
	{
		bool isSuccess = false;
		if (resource is UIResource)
		{

			isSuccess = uiRes.UnLoad(resource);
		}
		else if (resource is NormalResource)
		{

			isSuccess = normalRes.UnLoad(resource);
		}
		else  if (resource is AudioResource)
		{

			isSuccess = audioRes.UnLoad(resource);
		}
		return isSuccess;
	}


	/// <summary>
	/// Clears all three managers' caches, one after another.
	/// </summary>
	public void UnLoadAll()
	{
		uiRes.UnLoadAll();
		audioRes.UnLoadAll();
		normalRes.UnLoadAll();
	}
}
