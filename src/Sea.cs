/*
 * Drives a water material: at Awake it adds a child camera that renders into a small RenderTexture
 * bound to the material's _ReflectTex, and each frame it writes the seconds since Awake into the
 * shader's _time.
 */
using UnityEngine;

public class Sea : MonoBehaviour {
	int _time = 0;
	Renderer render = null;
	float startTime = 0f;

	Camera ReflectCamera = null;
	RenderTexture _texture = null;

	void Awake() {
		render = GetComponent<Renderer>();
		startTime = Time.time;
		_time = Shader.PropertyToID("_time");


		// create reflect camera
		GameObject cameraObj = new GameObject("ReflectCamera", typeof(Camera));
		if(null != cameraObj) {
			// A 4 by 4 texture with a 16-bit depth buffer, mipmaps and bilinear filtering.
			_texture = new RenderTexture(4, 4, 16);
			_texture.useMipMap = true;
			_texture.filterMode = FilterMode.Bilinear;
			cameraObj.transform.parent = transform;
			cameraObj.transform.localPosition = Vector3.zero;
			cameraObj.transform.rotation = transform.rotation;
			ReflectCamera = cameraObj.GetComponent<Camera>();
			ReflectCamera.fieldOfView = 160f;
			ReflectCamera.targetTexture = _texture;
			int _reflectTex = Shader.PropertyToID("_ReflectTex");
			render.sharedMaterial.SetTexture(_reflectTex, _texture);
			RenderSettings.skybox.color = new Color(0,0,0,0);
		}
	}

	void Update () {
		// render.material makes a per-renderer copy on first access, and that copy takes the
		// _ReflectTex already set on sharedMaterial.
		render.material.SetFloat(_time, Time.time - startTime);
	}
}
