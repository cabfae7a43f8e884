using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bubbles of the board by row and column, G.rows by G.cols. Cells outside the grid read as
/// empty, and setting or removing them does nothing.
/// </summary>
public class BubbleGrid : MonoBehaviour {
	
	Bubble[,] _bubbles = new Bubble[G.rows, G.cols];
	
	bool IsInside(int row, int col)
	{
		return row >= 0 && row < G.rows && col >= 0 && col < G.cols;
	}
	
	public Bubble Get(int row, int col)
	{
		if(!IsInside(row, col)) return null;
		return _bubbles[row, col];
	}
	
	public Bubble Get(Index index)
	{
		return Get(index.row, index.col);
	}
	
	public void Set(int row, int col, Bubble bubble)
	{
		if(!IsInside(row, col)) return;
		_bubbles[row, col] = bubble;
	}
	
	public void Set(Index index, Bubble bubble)
	{
		Set(index.row, index.col, bubble);
	}
	
	public void Remove(Index index)
	{
		Set(index.row, index.col, null);
	}
	
	/// <summary>Number of bubbles on the board.</summary>
	public int Count
	{
		get
		{
			int count = 0;
			for(int row = 0; row < G.rows; row++)
			{
				for(int col = 0; col < G.cols; col++)
				{
					if(_bubbles[row, col] != null) count++;
				}
			}
			return count;
		}
	}
	
	/// <summary>Empties the board; the bubbles themselves are left to the caller.</summary>
	public void Reset()
	{
		_bubbles = new Bubble[G.rows, G.cols];
	}
	
	/// <summary>Moves every bubble to its cell's position within the new bounds.</summary>
	public void Recalculate(LBRect bounds)
	{
		for(int row = 0; row < G.rows; row++)
		{
			for(int col = 0; col < G.cols; col++)
			{
				Bubble b = _bubbles[row, col];
				if(b != null)
				{
					b.transform.localPosition = Misc.IndexToPosition(bounds, new Index(row, col));
				}
			}
		}
	}
	
	/// <summary>The colours (Color1 to Color8) on the board, each once.</summary>
	public List<Bubble.Type> GetAllUniqueTypes()
	{
		List<Bubble.Type> types = new List<Bubble.Type>();
		for(int row = 0; row < G.rows; row++)
		{
			for(int col = 0; col < G.cols; col++)
			{
				Bubble b = _bubbles[row, col];
				if(b != null && b.type >= Bubble.Type.Color1 && b.type <= Bubble.Type.Color8 && !types.Contains(b.type))
				{
					types.Add(b.type);
				}
			}
		}
		return types;
	}
	
	/// <summary>Whether a bubble of this type is on the board.</summary>
	public bool checkMatch(Bubble.Type type)
	{
		for(int row = 0; row < G.rows; row++)
		{
			for(int col = 0; col < G.cols; col++)
			{
				Bubble b = _bubbles[row, col];
				if(b != null && b.type == type) return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A random plain colour bubble next to index for a slime to spread to, or null when there is
	/// none.
	/// </summary>
	public Bubble getSlimeBubble(Index index)
	{
		List<Bubble> candidates = new List<Bubble>();
		foreach(Index next in Misc.GetNeighbours(index))
		{
			Bubble b = Get(next);
			if(b != null && b.type >= Bubble.Type.Color1 && b.type <= Bubble.Type.Color8 && !b.isIce && !b.isBoom)
			{
				candidates.Add(b);
			}
		}
		if(candidates.Count == 0) return null;
		return candidates[Random.Range(0, candidates.Count)];
	}
}
