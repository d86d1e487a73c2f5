/*
 * Holds the settings for a pay prompt: its type, tip text, two button-visibility flags and a
 * remaining time that starts at 3.
 */
using RallaLia.UI;
using UnityEngine;
public class PayData
{
    public showType m_type;
    public string m_tipString = "";
    public bool m_FanhuiIsShow = false;
    public bool m_CloseIsShow = false;
    public int m_RemainTime = 3;

    public PayData()
    { 

    }



}
