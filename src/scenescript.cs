/*
 * Writes thickness into the skybox's _AtmosphereThickness every frame.
 */
using UnityEngine;

public class scenescript :MonoBehaviour {

    public float thickness;

	void Start() {
	}

	void Update() {
        RenderSettings.skybox.SetFloat("_AtmosphereThickness", thickness);
   }
   }
