/*
 * A plain data holder for the strings that describe one exchange result; it has no behavior or
 * validation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using RallaLia.UI;
using UIController;

public class ExchangeResultMsg 
{
    public string exchangeCodeText;
    public string couponCode;
    public string videoName;
    public string buyData;
    public string price;
    public string validstate;
}
