/*
 * Mirrors another player's 20-by-11 bubble board from moves passed to receiveData as "x,y,type"
 * strings. Update applies one queued move at a time through ParkBubble, which places the bubble
 * and flood-fills its same-type neighbours. A chain of three or more is cleared by the
 * RemoveBubbles coroutine, which then runs a second pass that removes every bubble no longer
 * connected to the top row. inMatch blocks the queue until both passes finish; grids holds type
 * codes, with 0 for an empty cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_bubble_guest : MonoBehaviour {
	
	public UISprite bg;
	
	UISprite[,] bubbles;
	List<string> data = new List<string>();
	
	bool inMatch = false;
	/// <summary>
	/// Type of the last parked bubble; GetChain matches against this rather than reading the grid.
	/// </summary>
	Bubble.Type type;

	int[,] grids;
	bool[,] visited;
	int rows;
	int cols;
	
	
	void Start () {
		
		bubbles = new UISprite[20,11];
		for(int i=0; i<20; i++) {
			for(int j=0; j<11; j++) {
				bubbles[i,j] = transform.FindChild("Ball_"+i+"_"+j).GetComponent<UISprite>();	
			}
		} 
			
		for(int i=0; i<20; i++) {
			for(int j=0; j<11; j++) {
				bubbles[i,j].enabled = false;	
			}
		} 
	}
	
	
	void init () {
		
		// all bubble clear
		foreach (Transform tran in transform) {
			tran.gameObject.GetComponent<UISprite>().enabled = false;
		}
		// visited is allocated only here, and ClearVisitedList depends on it, so init must run
		// before any move is parked.
		visited = new bool[20,11];
		inMatch = false;
		data = new List<string>(); 
		
		grids = new int[20,11];
		
		
		for(int i=0; i<20; i++) {
			for(int j=0; j<11; j++) {
				grids[i,j] = 0;
			}
		} 
		
	}
	
	
	public void resetGuest () {
		for(int i=0; i<20; i++) {
			for(int j=0; j<11; j++) {
				bubbles[i,j].enabled = false;	
			}
		} 
	}
	
	
	// Update is called once per frame
	void Update () {
		
		
		// While a chain or its drop is still being removed, queued moves wait, and at most one
		// move is applied per frame.
		if( inMatch == true ) return;
		
		
		// read server data
		if( data.Count > 0 ) {
			string move = data[0];
			data.RemoveAt(0);
			
			string[] split = move.Split(',');
			
			// For "3,5,2", x is 3 and y is 5, and the third field goes through Bubble.CharToType
			// before ParkBubble uses it.
			ParkBubble( int.Parse(split[0]), int.Parse(split[1]), Bubble.CharToType( int.Parse(split[2]) ) );	
		}
		
	}
	
	
	
	public void setBubble(int x, int y, Bubble.Type bubbleType) {
	
		bubbles[x,y].enabled = true;
		bubbles[x,y].spriteName  = "bubble_"+ ((int)bubbleType).ToString();
		// Unlike ParkBubble, this places a bubble without starting a match check.
		grids[x,y] = (int)bubbleType;
		
	}



	public void receiveData( string move ) {
		data.Add(move);
		Debug.Log("dataLength : " + data.Count);
	}




	public void ParkBubble(int x, int y, Bubble.Type bubbleType) {
		
		bubbles[x,y].enabled = true;
		bubbles[x,y].spriteName  = "bubble_"+ ((int)bubbleType).ToString();
		type = bubbleType;
		
		Index idx = new Index (x, y);
		
		grids[idx.row, idx.col]= (int)bubbleType;
		
		// Set before the search so Update holds further moves until the no-match branch or the
		// removal passes clear it.
		inMatch = true;
		OnChain(idx);
	}



	





	void OnChain (Index index)
	{
		
		List<Index> bubbleList = GetChain(index);
		
		// in chain
		if(bubbleList.Count >= 3) {
			StartCoroutine(RemoveBubbles(bubbleList, index, true));			
		} 
		else {		
			inMatch = false;
		}	
	}	
	
	
	List<Index> GetChain(Index startIndex)
	{
		
		Bubble.Type type = this.type;
		List<Index> chains = new List<Index>();
		ClearVisitedList();
		
		List<Index> checkList = new List<Index>();
		checkList.Add(startIndex);
		// In this breadth-first search, cells are marked visited when they are queued, so no cell
		// is queued twice.
		visited[startIndex.row, startIndex.col] = true;
		
		while(checkList.Count != 0)
		{
			Index first = checkList[0];
			checkList.RemoveAt(0);		
			chains.Add(first);
		
			Index[] neighbours = Misc.GetNeighbours(first);
			foreach(Index next in neighbours)
			{
				if(InNewChain(next, type))
				{
					checkList.Add(next);
					visited[next.row, next.col] = true;
				}
			}
		}
		
		return chains;
	}
	
	
	
	
	
	
	
	void ClearVisitedList ()
	{
		for(int i=0; i<20; i++) {
			for(int j=0; j<11; j++) {
				visited[i,j] = false;	
			}
		} 
	}


	bool InNewChain (Index next, Bubble.Type type)
	{
		if(IsIndexValid(next) && !visited[next.row, next.col])
		{
			if(grids[next.row, next.col] != 0)
			{
				int cellType = grids[next.row, next.col];
				// Only cells equal to the parked type join the chain, and empty cells never do.
				if(type != 0 && cellType == (int)type)
				{
					return true;
				}
			}
		}
		return false;		
	}
	
	
	
	bool IsIndexValid (Index index)
	{		
		return index.row >= 0 && index.row < rows && index.col >= 0 && index.col < cols;
	}
	
	
	IEnumerator RemoveBubbles (List<Index> bubbleList, Index index, bool chain)
	{
	
		for(int i = 0; i < bubbleList.Count; ++i)
		{
			Index idx = bubbleList[i];
			int cellType = grids[idx.row, idx.col];
			// Cells that are already cleared are skipped after a brief wait.
			if(cellType == 0){
				yield return new WaitForSeconds(0.002f);
				continue;
			}
			
			grids[idx.row, idx.col] = 0;
			bubbles[idx.row, idx.col].enabled = false;
		}
		
		
		
		yield return new WaitForSeconds(0.002f);
		
		// The chain pass leads into the floating-bubble pass, and that pass, run with chain false,
		// releases inMatch.
		if(chain)
		{
			OnUnlink(index);
		}
		else
		{
			inMatch = false;
		}
	}
	
	
	void OnUnlink (Index index)
	{		
		List<Index> bubbleList = GetUnlinked();
		StartCoroutine(RemoveBubbles(bubbleList, index, false));
	}
	
	
	
	// check
	List<Index> GetUnlinked ()
	{
		List<Index> checkList = new List<Index>();
		ClearVisitedList();
		
		
		// Every occupied top-row cell seeds the search, so the top row acts as the anchor; if it
		// is empty, every remaining bubble is returned.
		for(int i = 0; i < 11; ++i)
		{
			if(grids[0, i] != 0)
			{
				checkList.Add(new Index(0, i));
				visited[0, i] = true;
			}
		}
		
		while(checkList.Count != 0)
		{
			Index first = checkList[0];
		
			checkList.RemoveAt(0);
			
			Index[] neighbours = Misc.GetNeighbours(first);
			foreach(Index next in neighbours)
			{
				if(IsIndexValid(next))
				{
					if(!visited[next.row, next.col])
					{
						// Any occupied neighbour counts, whatever its type, because this pass
						// follows attachment, not colour.
						if(grids[next.row, next.col] != 0)
						{
							checkList.Add(next);
							visited[next.row, next.col] = true;
						}	
					}
				}
			}			
		}
		
		
		//all Bubble Check
		List<Index> bubbleList = new List<Index>();
		for(int i=0; i<20; i++) {
			for(int j=0; j<11; j++) {
				// Occupied cells that were not reached from the top row are floating, so they are
				// removed.
				if (grids[i, j] != 0 && !visited[i, j]){
					bubbleList.Add(new Index(i, j));
				}
			}
		} 
		
		Debug.Log("---------- GetUnlinked ------- : "+ bubbleList.Count);
		
		return bubbleList;	
	}
	
	
	
	
	void Awake () 
	{
		rows=20;
		cols=11;
		
		grids = new int[rows,cols];
	}
	
	
	public int Get (Index index)
	{
		return grids[index.row, index.col];
	}
	
	
	public int Get (int row, int col)
	{
		return grids[row, col];
	}
	
	
	
	public void Set (Index index, int bubble)
	{
		// Indices are not range-checked, so values outside 20 by 11 throw.
		grids[index.row, index.col] = bubble;
	}
	public void Set (int row, int col, int bubble)
	{
		grids[row, col] = bubble;
	}
	
	public void Remove(Index index)
	{
		grids[index.row, index.col] = 0;
	}
	
	
}
