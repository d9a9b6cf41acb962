/// <summary>
/// Mounting types of the weapon slots (Mountig.type); slot index is type - 71.
/// </summary>
public class MountingType
{
    public const int TYPE_WEPON1 = 71;
    public const int TYPE_WEPON2 = 72;
    public const int TYPE_WEPON3 = 73;
}
