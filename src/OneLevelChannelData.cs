/*
 * Reads a top-level channel from JSON. ParseJson sets its code, name, leaf flag and window type,
 * and parses each child into a ChannelData stored in childChannel. A channel with no children
 * becomes a leaf that uses its own code as its recommend code.
 */
using LitJson;

public class OneLevelChannelData : WData
{

    public string code;

    public string channelName;

    public WData childChannel;

    public bool IsLeaf;

    public bool IsHome;

    public ShopWindowType SType = ShopWindowType.Recommendpage;

    public string recomandCode;

    void Start()
    {
    }

    void Update()
    {

    }

    public override void ParseJson(JsonData jdata)
    {
        code = JsonDataExt.GetValue(jdata, "code", "");
        channelName = JsonDataExt.GetValue(jdata, "name", "");
        // Replaced on each parse, so children from an earlier parse are dropped.
        childChannel = new WData();
        // A missing isLeaf counts as a leaf.
        this.IsLeaf = JsonDataExt.GetValue(jdata, "isLeaf", true);
        // Only type 2 gives Recommendpage; every other value, including a missing one (0), gives
        // Activity.
        this.SType = (ShopWindowType)(JsonDataExt.GetValue(jdata, "type", 0) == 2 ? (int)ShopWindowType.Recommendpage : (int)ShopWindowType.Activity);

        // The code "show_test" overrides the type read from JSON.
        if (code == "show_test")
        {
            SType = ShopWindowType.ShowList;
        }

        JsonData children = jdata["children"];
        // When children exist, IsLeaf keeps the JSON value and recomandCode stays unset.
        if (children  != null && children.Count > 0)
        {
            for (int i = 0; i < children.Count; i++)
            {
                ChannelData channelData = new ChannelData();
                channelData.ParseJson(children[i]);
                childChannel.AddWData(channelData);
            }
        }
        else if (children == null || children.Count == 0)
        {
            // A channel with no children recommends its own code and is forced to be a leaf,
            // whatever isLeaf said.
            recomandCode = code;
            IsLeaf = true;
        }
    }
}
