/*
 * Serializable pair of a name and a GameObject reference, so Unity can store it and show it in the
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class Injection
{
	public string name;
	public GameObject value;
}
