/*
 * Holds the detail records of the next and previous playlist videos.
 */
using UnityEngine.Events;

public class AdajcentVideodetails
{
    public VideoDetail nextVideodetail;
    public VideoDetail prevVideodetail;
}
