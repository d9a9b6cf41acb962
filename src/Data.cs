using LitJson;

/// <summary>
/// Base of the data classes filled from a JSON object.
/// </summary>
public class Data
{
    public virtual void SetJsonData(JsonData jData)
    {
    }
}
