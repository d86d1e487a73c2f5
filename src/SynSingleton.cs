/*
 * Gives each T one instance, created by the static initializer and returned by both getSingleton
 * and Instance.
 */
using UnityEngine;

public class SynSingleton<T>  where T : new()
{

    protected static T mSingleton = new T();
    public SynSingleton()
    {

    }

    public static T getSingleton()
    {
        return mSingleton;
    }

    public static T Instance
    {
        get
        {
            return mSingleton;
        }
    }
}
