/*
 * Keeps a material's texture in step with the team logo URL stored in VRData. Start reads the URL
 * for this team, registers a listener on that path and loads it; each change event re-reads the
 * URL and loads again, and OnDestroy unregisters. Loading first looks for a 256 by 256 texture in
 * memory, then loads asynchronously with a default icon as fallback.
 */
using System.Collections;
using System.Collections.Generic;
using SoccerVR;
using UnityEngine;

public class TeamLogoHandler : MonoBehaviour
{
    [SerializeField]
    private int teamIndex;
    private const string teamLogoPath = "Data/GameInformation/RealTime/Pull_Push/TeamInformation/{0}/Img";
    [SerializeField]
    private Material target;
    private string logoURL;
    private string path;
    // Use this for initialization
	void Start () {
        // With teamIndex 1 the path is ".../TeamInformation/1/Img".
        path = string.Format(teamLogoPath, teamIndex);
        logoURL = VRData.Instance.GetResultWithPath(path) as string;
        VRData.Instance.RegisterListener(path, OnEvent);
        LoadTexture(logoURL);
	}

    private void OnDestroy()
    {
        VRData.Instance.UnregisterListener(path, OnEvent);
    }

    private void OnEvent(string eventPath)
    {
        // The event's path argument goes unused; the stored path is read again.
        logoURL = VRData.Instance.GetResultWithPath(path) as string;
        LoadTexture(logoURL);
    }
    void LoadTexture(string url)
    {
        Texture texture = TextureManager.Instance.FindInMemory(url, 256, 256);
        if (texture == null)
        {
            StartCoroutine(LoadAsync(url, "Texture\\DefaultIcon"));
            return;
        }
        // The texture is set on the referenced material itself, so every renderer using that
        // material shows the logo.
        target.mainTexture = texture;
    }

    IEnumerator LoadAsync(string url, string backup = "")
    {
        TexureResult result = TextureManager.LoadAsync(url);
        yield return result;
        if (string.IsNullOrEmpty(result.error))
        {
            target.mainTexture = result.result;
        }else
        {
            if (!string.IsNullOrEmpty(backup))
            {
                // The fallback call passes no backup, so a failed default icon load is not
                // retried.
                StartCoroutine(LoadAsync(backup));
            }
        }
    }
}
