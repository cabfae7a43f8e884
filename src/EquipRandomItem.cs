using UnityEngine;

/// <summary>
/// Attach this to an object in your scene in order to add a random item to the InvEquipment element.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Always draws from the first database in the list.
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int qualityCount = 12;

		// The list index doubles as the item id.
		int i = Random.Range(0, items.Count);
		InvBaseItem bi = items[i];
		InvGameItem item = new InvGameItem(i, bi);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(item);
	}
}
