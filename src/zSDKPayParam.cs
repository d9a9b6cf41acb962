/*
 * Purchase request that writes itself as flat JSON with every value quoted, and reads itself back
 * from that same format through zTools.DictDeserialize.
 */
using System.Collections.Generic;
using System.Text;

public class zSDKPayParam : zSerializable
{
    public string productId = string.Empty;
    public string productPrice = string.Empty;
    public string productName = string.Empty;
    public string productDesc = string.Empty;

    public zSDKPayParam()
    {
    }

    public string GetObjectString()
    {
        // Values are inserted as they are, and DictDeserialize ends each value at the next double
        // quote, so a value must contain no double quote to read back intact.
        StringBuilder jsonStr = new StringBuilder();
        jsonStr.Append("{");
        jsonStr.Append("\"productId\":\"" + productId + "\",");
        jsonStr.Append("\"productPrice\":\"" + productPrice + "\",");
        jsonStr.Append("\"productName\":\"" + productName + "\",");
        jsonStr.Append("\"productDesc\":\"" + productDesc + "\"");
        jsonStr.Append("}");

        return jsonStr.ToString();
    }

    public void SetObjectData(string str)
    {
        Dictionary<string, object> dict = zTools.DictDeserialize<string, object>(str);

        // Each field is set only when its key is present; a missing key keeps the field's current
        // value.
        if (dict.ContainsKey("productId"))
        {
            productId = zTools.ToType<string>(dict["productId"]);
        }
        if (dict.ContainsKey("productPrice"))
        {
            productPrice = zTools.ToType<string>(dict["productPrice"]);
        }
        if (dict.ContainsKey("productName"))
        {
            productName = zTools.ToType<string>(dict["productName"]);
        }
        if (dict.ContainsKey("productDesc"))
        {
            productDesc = zTools.ToType<string>(dict["productDesc"]);
        }
    }
}
