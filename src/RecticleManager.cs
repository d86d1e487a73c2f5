/*
 * Keeps a list of GameObjects in a singleton, adding each one only once and reporting how many are
 * held.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecticleManager : SynSingleton<RecticleManager>
{
    List<GameObject> GameObjectRecticle = new List<GameObject>();
    public void AddGameObject(GameObject go)
    {
        bool isExists = false;
        // The loop scans the whole list even after a match. Null entries are skipped, so a null
        // argument never matches and is appended on each call.
        for (int i=0;i< GameObjectRecticle.Count; i ++)
        {
            if (null!= GameObjectRecticle[i] &&GameObjectRecticle[i]==go)
            {
                isExists = true;
            }
        }
        if (!isExists)
        {
            GameObjectRecticle.Add(go);
        }
    }
    public void DeleteGameObject(GameObject go)
    {
        GameObjectRecticle.Remove(go);
    }
    public int GameObjectCount()
    {
        return GameObjectRecticle.Count;
    }
    public void ClearRectile()
    {
        GameObjectRecticle.Clear();
    }
}
