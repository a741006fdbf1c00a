/// <summary>
/// A scene singleton, reached through Instance, that holds settings: an ad ID, a count and two
/// store URLs.
/// </summary>
public class Util : SingletonMonoBehaviour<Util>
{
	public string UNITYADS_ID = "1000000";

	public int ADD_COUNT_MOVI4 = 4;

	public string PREMIUM_STORE_URL = "https://play.google.com/store/apps/details?id=com.example.cubictourplus.premium";

	public string STORE_URL = "https://play.google.com/store/apps/details?id=com.example.cubictourplus";
}
