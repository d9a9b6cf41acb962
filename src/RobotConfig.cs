/*
 * Holds one robot's stats read from a JSON record whose id is passed in separately. Several keys
 * differ from the field names, such as sideImg for PrefabPath, weigh for Weight and point for
 * ScoreAddition.
 */
using LitJson;
using System.Globalization;

public class RobotConfig
{
    public int Id;
    public string Name;
    public int AIType;
    public string PrefabPath;
    public string WeaponId;
    public float Weight;
    public float SpeedMax;
    public float Attack;
    public float CDTime;
    public float Hp;
    public int MaxRange;
    public int AppearType;
    public int ScoreAddition;
    public float PowerAddition;

    public RobotConfig(int RobotId,JsonData data)
    {
        Id = RobotId;
        Name = data["name"].ToString();
        AIType = int.Parse(data["AIType"].ToString());
        PrefabPath = data["sideImg"].ToString();
        WeaponId = data["weaponID"].ToString();
        // Decimals are read with a dot whatever the device's locale; a value that is not a number
        // makes the parse throw.
        Weight = float.Parse(data["weigh"].ToString(), CultureInfo.InvariantCulture);
        SpeedMax = float.Parse(data["maxSpeed"].ToString(), CultureInfo.InvariantCulture);
        Attack = float.Parse(data["attack"].ToString(), CultureInfo.InvariantCulture);
        CDTime = float.Parse(data["CDTime"].ToString(), CultureInfo.InvariantCulture);
        Hp = float.Parse(data["HP"].ToString(), CultureInfo.InvariantCulture);
        MaxRange = int.Parse(data["maxRange"].ToString());
        AppearType = int.Parse(data["appearType"].ToString());
        ScoreAddition = int.Parse(data["point"].ToString());
        // This is not read from the record: every robot gets 0.05.
        PowerAddition = 0.05f;
    }
}
