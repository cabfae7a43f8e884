// Stand-in for the Android native plugin's Google+ account API: clearing the default account signs the player out.
public class GooglePlusAPI : SA_Singleton<GooglePlusAPI>
{
	public void ClearDefaultAccount()
	{
		GooglePlayConnection.instance.disconnect();
	}
}
