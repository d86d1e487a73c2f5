/*
 * At startup, points a FootballTimeCodec at a serialized color-code texture, first setting the
 * codec rectangle to the texture's full size from the origin, then assigning the source.
 */
using UnityEngine;
using VideoPlayer;

public class TimeCodeTest_Grid : MonoBehaviour {

    [SerializeField]
    Texture2D GridColorCode;

    [SerializeField]
    FootballTimeCodec GridFetcher;

    [SerializeField]
    long ExpectedNumber;

    // Use this for initialization
    void Start() {
        GridFetcher.SetCodecRect(Vector2.zero, new Vector2(GridColorCode.width,GridColorCode.height), Vector2.zero); 
        GridFetcher.SetSource(GridColorCode);

    }



}
