/*
 * Example zSerializable with one int field and one string field, showing the quoted-JSON write and
 * the key-checked read that the pay classes use.
 */
using System.Collections.Generic;
using System.Text;

public class zSerializeTemplate : zSerializable
{
    public int age;
    public string name;

    public string GetObjectString()
    {        
        StringBuilder jsonStr = new StringBuilder();
        jsonStr.Append("{");
        // The int is written quoted, so age 7 becomes "7", and ToType<int> parses it back from
        // that text.
        jsonStr.Append("\"age\":\"" + age + "\",");
        jsonStr.Append("\"name\":\"" + name + "\"");        
        jsonStr.Append("}");

        return jsonStr.ToString();
    }

    public void SetObjectData(string str)
    {
        Dictionary<string, object> dict = zTools.DictDeserialize<string, object>(str);

        if (dict.ContainsKey("age"))
            age = zTools.ToType<int>(dict["age"]);
        if (dict.ContainsKey("name"))
            name = zTools.ToType<string>(dict["name"]);
    }

    void Start () {
	
	}
	
	void Update () {
	
	}
}
