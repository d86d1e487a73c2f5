/*
 * Parses a search response into a content-package window. Status, message and use time are copied
 * as strings, and each entry of the "program" array becomes a SearchWData that is added to both
 * Medias and the inherited ListData. A missing or empty "program" leaves Medias empty, which
 * SearchView treats as no result.
 */
using LitJson;
using UnityEngine;

namespace RallaLia
{
    public class SearchData : ShopWindowData
    {

        public string Status;
        public string Message;
        public string UseTime;
        public WData Medias;
        public override void ParseJson(JsonData jdata)
        {
            Status = jdata.GetValue("status","");
            Message = jdata.GetValue("message","");
            UseTime = jdata.GetValue("useTime","");
            stype = ShopWindowType.ContentPackage;
            JsonData programsInfo = jdata.Keys.Contains("program") ? jdata["program"] : null;
            Medias = new WData();
            if (programsInfo != null && programsInfo.Count > 0)
            {
                for (var i = 0; i < programsInfo.Count; i++)
                {
                    JsonData program = programsInfo[i];
                    Debug.LogError(program.ToJson());
                    SearchWData programData = new SearchWData();
                    // Each item records that it sits inside a content package, matching the stype
                    // set on the container above.
                    programData.ContainerStype = ShopWindowType.ContentPackage;
                        programData.ParseJson(program);
                    Medias.AddWData(programData);
                    ListData.Add(programData);
                }
            }
        }
    }
}
