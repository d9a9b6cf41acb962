/// <summary>
/// Implementation in which every method body is empty. Its calls report nothing and never invoke
/// any callback. GetChannelId returns 1, GetSDKPlatform always returns enNone, and SetSDKPlatform
/// discards its argument, so the stored platform is never read. Pay returns without showing
/// anything, so neither payment delegate fires for a purchase made through this class.
/// </summary>
public class zSDKInterfaceIOS : zSDKInterface
{
    public override void Init()
    {
    }

    public override void Pay(zSDKPayParam param)
    {
    }

    public override void OnSDKExit()
	{
	}

	public override int GetChannelId()
	{
		return 1;
	}

    public override void ToLevel(string levelId)
    {
    }

    public override void ExitLevel(string levelId, bool isSuccess)
    {
    }

    public override void ToStore()
    {
    }

    public override void ExitStore()
    {
    }

	public override void ToSettlement()
	{
	}

	public override void ExitSettlement()
	{
	}

	public override void ToMainView()
	{
	}

	public override void ExitMainView()
	{
	}

	public override void GetEquipment(string quipmentId, int getType)
	{
	}

	public override void ConsumeEquipment(string quipmentId, int remainQty)
	{
	}

    public override void PopupSale(string popupId)
    {
    }

    public override void MoreGame()
    {
    }

    public override void GetPersonal(string key)
    {
    }

    public override SDKPlatform GetSDKPlatform()
    {
        return SDKPlatform.enNone;
    }

    public override void SetSDKPlatform(SDKPlatform platform)
    {

    }
}
