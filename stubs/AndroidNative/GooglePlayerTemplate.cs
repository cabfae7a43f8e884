// Stand-in for the Android native plugin's Google Play player record: id, display name and (here never present) avatar.
using UnityEngine;

public class GooglePlayerTemplate
{
	private string _id;
	private string _name;

	public GooglePlayerTemplate(string id, string name)
	{
		_id = id;
		_name = name;
	}

	public string playerId
	{
		get { return _id; }
	}

	public string name
	{
		get { return _name; }
	}

	/// <summary>Players on this device have no avatar image.</summary>
	public bool hasIconImage
	{
		get { return !string.IsNullOrEmpty(iconImageUrl); }
	}

	public string iconImageUrl
	{
		get { return string.Empty; }
	}

	public Texture2D icon
	{
		get { return null; }
	}
}
