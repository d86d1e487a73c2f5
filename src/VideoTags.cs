/*
 * Shows one image tag for each non-empty URL by cloning a template object under this transform.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoTags : MonoBehaviour
{
    public GameObject rawTag;
    List<GameObject> tags = new List<GameObject>();

    string[] tagUrls;

    public string[] TagURLs
    {
        get
        {
            return tagUrls;
        }
        set
        {
            tagUrls = value;
            // All previous clones are destroyed right away before new ones are made, so the tag
            // list always matches the latest array.
            for (int i = 0; tags != null && i < tags.Count; i++)
            {
                DestroyImmediate(tags[i]);
            }
            tags.Clear();
            for (int k = 0; tagUrls != null && k < tagUrls.Length; k ++)
            {
                // Null or empty URLs are skipped, and a null array only clears the tags.
                if (!string.IsNullOrEmpty(tagUrls[k]))
                {
                    CreateTag(tagUrls[k]);
                }
            }
        }
    }

    void CreateTag(string url)
    {
        // Clones are made active, so the template can stay inactive; each clone needs a WebImage
        // component.
        GameObject obj = Instantiate(rawTag, transform, false);
        obj.SetActive(true);
        tags.Add(obj);
        obj.GetComponent<WebImage>().ImageUrl = url;
    }
}
