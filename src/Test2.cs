/*
 * Declares an empty component with no fields or behaviour.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class Test2 : MonoBehaviour {

}
