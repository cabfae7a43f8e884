// Stand-in for NGUI's example inventory (InvBaseItem, InvGameItem, InvDatabase, InvEquipment): item records, item databases and a character's equipped items.
using System.Collections.Generic;
using UnityEngine;

/// <summary>An item's template, as a database holds it.</summary>
[System.Serializable]
public class InvBaseItem
{
	public int id16;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

/// <summary>One actual item: a base item with a quality and a level.</summary>
[System.Serializable]
public class InvGameItem
{
	/// <summary>Twelve qualities, worst first.</summary>
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public InvBaseItem baseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi)
	{
		baseItem = bi;
	}
}

/// <summary>A list of base items; every enabled database is in InvDatabase.list.</summary>
public class InvDatabase : MonoBehaviour
{
	public static List<InvDatabase> list = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	/// <summary>The first base item with this id16 in any enabled database, or null.</summary>
	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in list)
			foreach (InvBaseItem bi in db.items)
				if (bi.id16 == id) return bi;
		return null;
	}
}

/// <summary>The items a character wears: one item per base item.</summary>
public class InvEquipment : MonoBehaviour
{
	public List<InvGameItem> equippedItems = new List<InvGameItem>();

	/// <summary>Wears item, taking off (and returning) an equipped item of the same base item.</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		InvGameItem old = null;
		for (int i = 0; i < equippedItems.Count; ++i)
		{
			if (equippedItems[i].baseItem == item.baseItem)
			{
				old = equippedItems[i];
				equippedItems.RemoveAt(i);
				break;
			}
		}
		equippedItems.Add(item);
		return old;
	}
}
