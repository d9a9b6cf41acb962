/// <summary>
/// The car port's refit tab: a list of refit toggles.
/// </summary>
public class CarRefit : UIBase
{
    public void AllUItoggleSetFalse()
    {
        foreach (UIToggle toggle in GetComponentsInChildren<UIToggle>(true))
        {
            toggle.Set(false);
        }
    }

    /// <summary>
    /// Opens the tab on its first refit.
    /// </summary>
    public void SetRefitConfig()
    {
        UIToggle[] toggles = GetComponentsInChildren<UIToggle>(true);
        if (toggles.Length > 0)
        {
            toggles[0].Set(true);
        }
    }
}
