/// <summary>
/// The car port's paint tab.
/// </summary>
public class CarScrawl : UIBase
{
}
