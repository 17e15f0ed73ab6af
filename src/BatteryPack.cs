/// <summary>
/// Purchase option pairing a price and diamond amount with per-store product IDs.
/// </summary>
public class BatteryPack
{
    public float priceMoney;
    public int diamondsAmount;
    public string productIDUnityIAP;
    public string productIDGooglePlay;
    public string productIDApple;
}
