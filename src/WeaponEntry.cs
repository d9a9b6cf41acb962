/// <summary>
/// A weapon the player owns, or the one mounted on a car: its Mounting id and its level (0 to 5).
/// </summary>
public class WeaponEntry
{
    public int ID;

    public int lv;

    /// <summary>
    /// The weapon's attack value at its level, from the MountingLvUpCost table.
    /// </summary>
    public float GetValue()
    {
        return CInstance<DataManager>.GetInstance().read.GetMoutigCoseByID(ID).CoseValue[lv].attValue;
    }
}
