using UnityEngine;

/// <summary>
/// Attach this to an object in your scene in order for it to equip custom items at start.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			
			if (eq == null)
				eq = gameObject.AddComponent<InvEquipment>();

			// Quality is picked from 12 values, matching the upper bound of Random.Range, which
			// excludes it.
			int qualityCount = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(itemID);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(itemID, bi);
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}

		// Item equipping should happen only once, so let's remove this script
		Destroy(this);
	}
}
