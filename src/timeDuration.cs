/*
 * Writes a count as a minutes-and-seconds label and leaves out any part that is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class timeDuration : MonoBehaviour
{
    public Text Textshow;
    int mcount = 0;

    public virtual int count
    {
        get
        {
            return mcount;
        }
        set
        {
            mcount = value;
            // 125 gives 2 and 5, shown as "2分5秒"; 120 gives "2分"; 0 gives an empty label.
            int seconds = mcount % 60;
            int hours = mcount / (60);

            string time = "";
            if (hours != 0)
            {
                time = time + hours.ToString() + "分";
            }
            if (seconds != 0)
            {
                time = time + seconds.ToString() + "秒";
            }

            Textshow.text = time;
        }
    }

}
