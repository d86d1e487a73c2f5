/*
 * Each frame, while the source player is paused or playing and has a video texture, puts that
 * texture on this object's material, assigning it only when it differs.
 */
using UnityEngine;

public class VideoCopyTexture : MonoBehaviour {
	public MediaPlayerCtrl m_srcVideo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if( m_srcVideo != null ){
			if( m_srcVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED || 
			    m_srcVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING ){
				if( m_srcVideo.GetVideoTexture() != null ){
					if( transform.GetComponent<MeshRenderer>().material.mainTexture != m_srcVideo.GetVideoTexture() ){
						transform.GetComponent<MeshRenderer>().material.mainTexture = m_srcVideo.GetVideoTexture();
					}
				}
			}
		}
	}
}
