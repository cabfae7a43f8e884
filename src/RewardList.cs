/*
 * One reward entry whose type, id and count are set through string setters. Claiming it removes
 * the id from Vars.achievementComplete, refreshes Panel_reward and adds count to the stored
 * resource that matches type.
 */
using UnityEngine;

public class RewardList : MonoBehaviour {
	
	public int count;
	public string type = "";
	public string id = "";

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setType(string str){
		type = str;
	}
	
	public void setId(string str){
		id = str;
	}
	
	public void setCount(string str){
		// int.Parse throws on text that is not a number.
		count = int.Parse(str);
	}
	
	private void getItem(){
		
		Debug.Log(id);
		
		
		char[] delimiterChars = {','};
		string[] completedIds = Vars.achievementComplete.Split(delimiterChars);
		string changeStr = string.Empty;
		// The last piece is skipped because the list ends with a comma. Example: "a,b,c," splits
		// into "a", "b", "c" and "", and claiming "b" leaves "a,c,". Every copy of id is removed.
		for(int i = 0; i < completedIds.Length - 1; i++){
			if(completedIds[i] != id){
				changeStr += completedIds[i]+",";
			}			
		}
		Vars.achievementComplete = changeStr;
		
		PlayerPrefs.SetString("achievementComplete", Vars.achievementComplete);
		GameObject.Find("Panel_reward").SendMessage("init");
		
		if(type == "gold"){
			Vars.myGold += count;
			PlayerPrefs.SetInt("myGold", Vars.myGold);
		}
		
		if(type == "skull"){
			Vars.skull += count;
			PlayerPrefs.SetInt("skull", Vars.skull);
		}
		
		// "all" adds count to each of the four item counters. A type matching no branch changes
		// only the completed list.
		if(type == "all"){
			Vars.myItem_0 += count;
			Vars.myItem_1 += count;
			Vars.myItem_2 += count;
			Vars.myItem_3 += count;
			PlayerPrefs.SetInt("myItem_0", Vars.myItem_0);
			PlayerPrefs.SetInt("myItem_1", Vars.myItem_1);
			PlayerPrefs.SetInt("myItem_2", Vars.myItem_2);
			PlayerPrefs.SetInt("myItem_3", Vars.myItem_3);
		}
		
		if(type == "guide"){
			Vars.myItem_0 += count;
			PlayerPrefs.SetInt("myItem_0", Vars.myItem_0);
		}
		
		if(type == "rainbow"){
			Vars.myItem_1 += count;
			PlayerPrefs.SetInt("myItem_1", Vars.myItem_1);
		}
		
		if(type == "fire"){
			Vars.myItem_2 += count;
			PlayerPrefs.SetInt("myItem_2", Vars.myItem_2);
		}
	}
}
