using UnityEngine;
using VideoPlayer;

/// <summary>
/// Feeds a still linear-coded texture to the codec so decoding can be checked without video.
/// </summary>
public class TimeCodeTest_Liner : MonoBehaviour {

    [SerializeField]
    Texture2D LinerColorCode;

    [SerializeField]
    FootballTimeCodec LinerFetcher;

    [SerializeField]
    long ExpectedNumber;

    // Use this for initialization
    void Start() {

        // The rect covers the whole texture so every coded cell is inside the read area.
        LinerFetcher.SetCodecRect(Vector2.zero, new Vector2(LinerColorCode.width, LinerColorCode.height),Vector2.zero);
        LinerFetcher.SetSource(LinerColorCode);



	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
