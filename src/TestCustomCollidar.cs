/*
 * Attachable component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class TestCustomCollidar : MonoBehaviour {

	void Start () {
	}

	void Update () {
        
	}
}
