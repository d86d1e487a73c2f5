/*
 * Abstract Unity component base whose subclasses must expose a readable and writable WData.
 */
using UnityEngine;



public abstract class BaseDataItem : MonoBehaviour,IData
{
    public abstract WData data { get; set; }
}
