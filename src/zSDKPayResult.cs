/*
 * Payment outcome parsed from the same flat JSON as zSDKPayParam; only productId and productName
 * are read, and any other key is ignored.
 */
using System.Text;

public class zSDKPayResult : zSerializable
{
    public int productId;
    public string productName;

    public zSDKPayResult()
    {
    }

    public string GetObjectString()
    {
        StringBuilder jsonStr = new StringBuilder();
        jsonStr.Append("{");
        jsonStr.Append("\"productId\":\"" + productId + "\",");
        jsonStr.Append("\"productName\":\"" + productName + "\"");
        jsonStr.Append("}");

        return jsonStr.ToString();
    }

    public void SetObjectData(string str)
    {
        System.Collections.Generic.Dictionary<string, object> dict = zTools.DictDeserialize<string, object>(str);
        if (dict.ContainsKey("productId"))
        {
            // Parsed with int.Parse, so a non-numeric productId throws FormatException, and a
            // missing key leaves the field at 0.
            productId = zTools.ToType<int>(dict["productId"]);
        }
        if (dict.ContainsKey("productName"))
        {
            productName = zTools.ToType<string>(dict["productName"]);
        }
    }
}
