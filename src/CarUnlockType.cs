/// <summary>
/// Ways a car of the Car table (CarSeverData.buyType) is won in battle, beside buying it with
/// gems (0), gold (1) or fragments (3): by a score in an endless run, or by clearing a level.
/// </summary>
public class CarUnlockType
{
    public const int UCT_Destroy = 4;
    public const int UCT_GoldenCup = 5;
}
