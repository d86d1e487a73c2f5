/// <summary>
/// Page and video fields of an analytics log entry.
/// </summary>
public struct PagePerStruct
{
    public string currentPageId;
    public string nextPageId;
    public string topicPageId;
    public string topicName;
    public string vedioSid;
    public string vedioName;
    public string videoFormat;
    public string contentType;
    public string isChargeable;
    public string duration;
    public string eventType;
    public string eventID;
    public string locationIndex;
    public string voucherId;
    public string voucherName;
    public string voucherType;
}
