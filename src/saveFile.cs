/*
 * Static helpers that keep a level as filename + ".txt" in the parent folder of
 * Application.persistentDataPath, with one '&'-separated part per line.
 */
using UnityEngine;
using System.IO;

public class saveFile : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static void writeStringToFile(string str, string filename)
	{

		string dir = Application.persistentDataPath;

		
		// Drops the last path segment, so "/a/b/files" becomes "/a/b"; FileMode.Create below
		// replaces any existing file.
		dir =  dir.Substring(0,dir.LastIndexOf('/'));
		var path = Path.Combine(dir, filename +".txt");


		Debug.Log(path);

	
		FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);

		StreamWriter w = new StreamWriter(fs);
		string[] lines = str.Split(new char[] {'&'});
		foreach(string line in lines){
			w.WriteLine(line);
		}
		w.Close();
		fs.Close();
			
	}

	public static string readStringFromFile(string filename)
	{
		string dir = Application.persistentDataPath;
		
		
		dir =  dir.Substring(0,dir.LastIndexOf('/'));
		var path = Path.Combine(dir, filename +".txt");

		if (File.Exists(path))
		{
			FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
			StreamReader r = new StreamReader(fs);
		
			string data = string.Empty;
			// Always reads 43 lines and ends each with '&'. Past the end ReadLine returns null,
			// which concatenates as empty text, so a short file still yields 43 parts.
			for(int i=0; i<43; i++){
				data = data + r.ReadLine() + "&";
			}
			r.Close();
			fs.Close();

			return data;
		}

		return null;
		
	}


	
	/// <summary>
	/// Android uses the parent of persistentDataPath and other platforms the parent of dataPath; no
	/// extension is added to filename.
	/// </summary>
	private string pathForDocumentsFile( string filename )
	{
		
		if( Application.platform == RuntimePlatform.Android )
		{
			
			string path = 	Application.persistentDataPath;
			
			path =  path.Substring(0,path.LastIndexOf('/'));
			
			return Path.Combine(path, filename);
			
			
		}
		else
		{
			
			string path = 	Application.dataPath;
			path =  path.Substring(0,path.LastIndexOf('/'));
			
			return Path.Combine(path, filename);
			
			
		}
		
	}
}
