/*
 * Reads one page of paging metadata from JSON: totals, page size, page number, first and last
 * flags, page count and element counts. A missing key gives 0, or false for the flags.
 */
using UnityEngine;
using LitJson;

public class PageListData : WData
{
    public int Total;
    public int Size;
    public int Number;
    public bool First;
    public int TotalElements;
    public bool Last;
    public int TotalPages;
    public int NumberOfElements;

    public override void ParseJson(JsonData jdata)
    {
        Total = JsonDataExt.GetValue(jdata, "total", 0);
        Size = JsonDataExt.GetValue(jdata, "size", 0);
        Number = JsonDataExt.GetValue(jdata, "number", 0);
        First = JsonDataExt.GetValue(jdata, "first", false);
        TotalElements = JsonDataExt.GetValue(jdata, "totalElements", 0);
        Last = JsonDataExt.GetValue(jdata, "last", false);
        TotalPages = JsonDataExt.GetValue(jdata, "totalPages", 0);
        NumberOfElements = JsonDataExt.GetValue(jdata, "numberOfElements", 0);
    }
}
