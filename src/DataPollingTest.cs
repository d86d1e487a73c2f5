using UnityEngine;
using SoccerVR;
using SoccerVR.LitJson;


/// <summary>
/// Attaches no behaviour; both Unity callbacks are empty.
/// </summary>
public class DataPollingTest : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
