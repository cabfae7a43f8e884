// Stand-in for the Android native plugin's Google Play utilities: the device's advertising id, made once and kept in the data folder.
using System;
using System.IO;

public class GP_AdvertisingIdLoadResult
{
	public string id;
	private bool _isSucceeded;

	public GP_AdvertisingIdLoadResult(bool isSucceeded, string id)
	{
		_isSucceeded = isSucceeded;
		this.id = id;
	}

	public bool IsSucceeded
	{
		get { return _isSucceeded; }
	}
}

public class GooglePlayUtils : SA_Singleton<GooglePlayUtils>
{
	public static Action<GP_AdvertisingIdLoadResult> ActionAdvertisingIdLoaded = delegate { };

	/// <summary>
	/// The listener hears the result before this call returns; in the plugin it arrives later, from
	/// the Java side.
	/// </summary>
	public void GetAdvertisingId()
	{
		GP_AdvertisingIdLoadResult result;
		try
		{
			string path = Path.Combine(AN_LocalSettings.PlayServicesFolder, "advertising_id.txt");
			string id = File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
			if (id.Length == 0)
			{
				id = Guid.NewGuid().ToString();
				Directory.CreateDirectory(AN_LocalSettings.PlayServicesFolder);
				File.WriteAllText(path, id);
			}
			result = new GP_AdvertisingIdLoadResult(true, id);
		}
		catch (IOException e)
		{
			Console.Error.WriteLine("[google play] advertising id: " + e.Message);
			result = new GP_AdvertisingIdLoadResult(false, string.Empty);
		}
		ActionAdvertisingIdLoaded(result);
	}
}
