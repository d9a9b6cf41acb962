/// <summary>
/// A car the player owns: its id, its 1-based place in carDict.json, its career record and the
/// weapon mounted on it.
/// </summary>
public class CarData
{
    public int CarId;

    public int index;

    public Career career;

    public WeaponEntry Weapon;
}
