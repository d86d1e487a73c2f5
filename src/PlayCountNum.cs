using System;

/// <summary>
/// Shows a play or fan count, in units of 万 (10,000) from ten thousand up: 12345 gives 1.2万.
/// </summary>
public class PlayCountNum : timeDuration
{
    public override int count
    {
        get { return base.count; }
        set
        {
            base.count = value;
            Textshow.text = value < 10000 ? value.ToString() : Math.Round(value / 10000f, 1) + "万";
        }
    }
}
