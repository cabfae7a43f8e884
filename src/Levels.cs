/*
 * Loads a stage's bubble layout from a text map into a G.rows by G.cols grid. It reads either a
 * bundled Resources asset or, in test mode, a .txt file in the parent folder of the app's
 * persistent data path. Load picks the file from Vars.curStage and Vars.dungeon. It also writes
 * the first two lines of each block to Vars.missionData and Vars.starPoint and sets G.lastLine as
 * a side effect. GetLevel calls Load only when its argument differs from the remembered map
 * number, then hands back the first parsed block.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The raw level data.
/// </summary>
public class LevelData {
	/// <summary>Bubble types (0 - row not used for this iteration, -1 - no bubble, >0 - bubble).</summary>
	public int[,] data;
}

/// <summary>
/// Deals with storing and reading the level data.
/// </summary>
public class Levels : Singleton<Levels> {
	public TextAsset data;
	StreamReader dataStream; 
	FileStream file;

	bool _loaded = false;
	List<LevelData> _levels = null;
	int curLevel = 0;

	bool loadFromLocal = Vars.isTest;
	
	void Start () {
		// Keeps this object alive across scene loads so the parsed level and curLevel survive.
		DontDestroyOnLoad(this);
	}

	/// <summary>Returns the level with a specified number.</summary>
	public LevelData GetLevel(int number) {
		// The argument is only compared with curLevel; the file that gets read still comes from
		// Vars.curStage and Vars.dungeon inside Load.
		if (curLevel != number) {
		    _loaded = false;
			data = null;
		    Load();
		}
		
		if(_levels == null || _levels.Count == 0){
			return null;
		 }
		// Only the first block is returned, even if the file holds several blocks divided by
		// separator lines.
		return _levels[0];
	}

	/// <summary>Number of levels</summary>
	public int Count {
		get {
			if(_levels == null){
				return 0;
			}
			
			return _levels.Count;
		}
	}

	/// <summary>
	/// Chooses between the Resources asset branch and the local .txt file branch in Load.
	/// </summary>
	public static bool testMode = false;
	
	public void Load() {
		_levels = new List<LevelData>();
		
		int mapNum = Vars.curStage;
		
		if(Vars.dungeon){
			// Dungeon maps are offset by 800, e.g. stage 5 reads map/005 normally and map/00805 in
			// a dungeon.
			mapNum += 800;
		}
		if(!testMode){
		data = Resources.Load("map/00"+mapNum, typeof(TextAsset)) as TextAsset;
		if(data == null){
			Debug.Log("data null");
			return;
		}
		curLevel = mapNum;
		using(var reader = new FastStringReader(data.text)) {
			
			bool done = false;
			while (!done) {
				LevelData level = new LevelData();
				level.data = new int[G.rows, G.cols];
				for(int i = 0; i < G.rows; i++) {
					for(int j = 0; j < G.cols; j++) {
						level.data[i, j] = 0;
					}
				}
				for(int i = 0; i < G.rowsInData; i++) {
					string line = reader.ReadLine();
					if(line == null) {
						done = true;
						reader.Close();
						break;
					}
					if( i == 0){
						Vars.missionData = line;
					}else if(i == 1){
						Vars.starPoint = line;
					}else{
					
					string[] strData = line.Split(new char[] {','});
					for(int j = 0; j < strData.Length; j++) {
						level.data[i-2, j] = int.Parse(strData[j]);
						if(int.Parse(strData[j]) != 0){
							// Tracks the highest-indexed row holding a non-zero cell, floored at
							// 10; e.g. a last bubble on row 4 still gives 10.
							G.lastLine = i-2;
							if(G.lastLine < 10){
								G.lastLine = 10;
							}
						}
					}
				}
				}
				if(!done){
					_levels.Add(level);
					string separator =reader.ReadLine();
					
					if(separator == null) {
						done = true;
						reader.Close();
					}
				}
				
			}
		}
		}else{
			
			Debug.Log("aaaaaaaaaaaaaa");
			

				
					
					if(dataStream == null){
	
					string path = Application.persistentDataPath;
					path = path.Substring(0,path.LastIndexOf('/'));
					path = Path.Combine(path, "00"+mapNum+".txt");
					if(File.Exists(path)){
					file  = new FileStream(path,FileMode.Open,FileAccess.Read);
					dataStream = new StreamReader(file);
					}
				
						if(dataStream == null){
							return;      
						}
						// In this branch curLevel takes Vars.curStage without the dungeon offset.
						curLevel = Vars.curStage;
					}
			
			bool done = false;
			while (!done) {
				LevelData level = new LevelData();
				level.data = new int[G.rows, G.cols];
				for(int i = 0; i < G.rows; i++) {
					for(int j = 0; j < G.cols; j++) {
						level.data[i, j] = 0;
					}
				}
				for(int i = 0; i < G.rowsInData; i++) {
					string line = dataStream.ReadLine();
					if(line == null) {
						done = true;
						dataStream.Close();
						dataStream = null;
						file.Close();
						break;
					}
					if( i == 0){
						Vars.missionData = line;
					}else if(i == 1){
						Vars.starPoint = line;
					}else{
					
					string[] strData = line.Split(new char[] {','});
					for(int j = 0; j < strData.Length; j++) {
						level.data[i-2, j] = int.Parse(strData[j]);
						if(int.Parse(strData[j]) != 0){
							G.lastLine = i-2;
							if(G.lastLine < 10){
								G.lastLine = 10;
							}
						}
					}
				}
				}
				if(!done){
					_levels.Add(level);
					
					string separator =dataStream.ReadLine();
					if(separator == null) {
						done = true;
						dataStream.Close();
						dataStream = null;
						file.Close();
					}
				}
				
			}
			
		}
		_loaded = true;
	}
}
