/*
 * Lists completed achievements as reward rows. init splits Vars.achievementComplete on commas,
 * clears the grid and adds one listPrefab row per id. Each id goes through getImgName to a
 * type_count code that sets the row's icon, count label and RewardList type. When the achievement
 * lookup finds the id, its name, description and id replace the raw id on the row. close plays the
 * drop animation and hides the popup half a second later.
 */
using UnityEngine;

public class Panel_reward : MonoBehaviour 
{
	public UIGrid grid;
	public SpringPanel scroll;
	
	public GameObject listPrefab;
	public UILabel[] labels;
	
	void setString()
	{
		labels[0].text = Ranguage.rang["reward"];
		
	}

	// Use this for initialization
	void Start () 
	{
		setString();	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void close()
	{

		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		

		gameObject.animation.Play("Panel_Down");
		Invoke("closePanel",0.5f);
	}
	
	void closePanel()
	{
		Vars.UI.popupHide(gameObject,new Vector3(1000,1500,0));
	}

	void init()
	{
		

		string[] complete = Vars.achievementComplete.Split(',');


		foreach(Transform child in grid.transform)
		{
			Destroy(child.gameObject);
		}

		// The last split part is never listed: "A,B," splits into three parts and gives rows for A
		// and B only, and an empty string gives one part and no rows.
		for(int i=0;i<complete.Length-1;i++)
		{

			GameObject row = NGUITools.AddChild(grid.gameObject, listPrefab);
			row.transform.localScale = new Vector3(1, 1, 1);
			row.name = "list_"+i;
			
			// Even rows (list_0, list_2 and so on) get a light blue tint; odd rows keep the prefab
			// color.
			if(i%2==0)
			{
				row.GetComponent<UISprite>().color = new Color(0.8f,0.9f,0.95f);
			}
			
			
			// Null when the lookup does not know the id; the row then keeps the raw id as its
			// name.
			GPAchievement achievement =  SA_Singleton<GooglePlayManager>.instance.GetAchievement(complete[i]);


			// Reward codes have the form type_count, for example "gold_3" becomes type gold and
			// count 3. An unknown type sets no sprite, but reward[1] is still used.
			string[] reward = getImgName(complete[i]).Split('_');
			if(reward[0] == "gold")
			{
				row.GetComponent<RewardList>().setType("gold");
				row.transform.FindChild("img").GetComponent<UISprite>().spriteName ="bubble_item_gold";

			}

			if(reward[0] == "skull")
			{
				row.GetComponent<RewardList>().setType("skull");
				row.transform.FindChild("img").GetComponent<UISprite>().spriteName ="bubble_item_skull";
			}

			if(reward[0] == "all")
			{
				row.GetComponent<RewardList>().setType("all");
				row.transform.FindChild("img").GetComponent<UISprite>().spriteName ="all";
				
			}

			if(reward[0] == "guide")
			{
				row.GetComponent<RewardList>().setType("guide");
				row.transform.FindChild("img").GetComponent<UISprite>().spriteName ="bubble_item_3";
				
			}


			if(reward[0] == "rainbow")
			{
				row.GetComponent<RewardList>().setType("rainbow");
				row.transform.FindChild("img").GetComponent<UISprite>().spriteName ="bubble_item_4";
				
			}

			if(reward[0] == "fire")
			{
				row.GetComponent<RewardList>().setType("fire");
				row.transform.FindChild("img").GetComponent<UISprite>().spriteName ="bubble_item_2";
				
			}


			// Label and RewardList both get the count as text, giving "x3" and "3" for gold_3.
			row.transform.FindChild("itemCount").GetComponent<UILabel>().text ="x"+reward[1];
			row.GetComponent<RewardList>().setCount(reward[1]);


			// setId gets the raw id, but id is replaced with achievement.id when the lookup
			// succeeds.
			row.GetComponent<RewardList>().setId(complete[i]);

			
			row.transform.FindChild("name").GetComponent<UILabel>().text =complete[i];
			if(achievement!=null)
			{

				row.GetComponent<RewardList>().id= achievement.id;
				row.transform.FindChild("name").GetComponent<UILabel>().trueTypeFont =Vars.andoidManager.checkCharTexture(achievement.name);
				row.transform.FindChild("name").GetComponent<UILabel>().text =achievement.name;


				row.transform.FindChild("script").GetComponent<UILabel>().trueTypeFont =Vars.andoidManager.checkCharTexture(achievement.description);
				row.transform.FindChild("script").GetComponent<UILabel>().text =achievement.description;
			}
			
			
		}



		grid.repositionNow = true;

		// Sets the scroll spring target to y 0 so the refilled list starts at its origin.
		scroll.target.y =0;
		scroll.enabled = true;
	}

	/// <summary>
	/// Each id matches at most one test, so the order of checks has no effect; any id not listed
	/// keeps the default skull_5.
	/// </summary>
	string getImgName(string id)
	{
		
		string img = "skull_5";
		
		if(id=="ACHIEVEMENT_ID_00")
		{
			img = "skull_1";
		}
		
		if(id=="ACHIEVEMENT_ID_01")
		{
			img = "skull_2";
		}
		
		if(id=="ACHIEVEMENT_ID_02")
		{
			img = "skull_3";
		}
		
		
		
		if(id=="ACHIEVEMENT_ID_03")
		{
			img = "gold_1";
		}
		
		if(id=="ACHIEVEMENT_ID_04")
		{
			img = "guide_1";
		}
		
		if(id=="ACHIEVEMENT_ID_05")
		{
			img = "gold_1";
		}
		if(id=="ACHIEVEMENT_ID_06")
		{
			img = "gold_1";
		}
		if(id=="ACHIEVEMENT_ID_07")
		{
			img = "gold_1";
		}
		if(id=="ACHIEVEMENT_ID_08")
		{
			img = "gold_1";
		}
		if(id=="ACHIEVEMENT_ID_09")
		{
			img = "gold_1";
		}
		if(id=="ACHIEVEMENT_ID_10")
		{
			img = "gold_3";
		}
		if(id=="ACHIEVEMENT_ID_11")
		{
			img = "gold_2";
		}
		
		if(id=="ACHIEVEMENT_ID_12")
		{
			img = "gold_2";
		}
		if(id=="ACHIEVEMENT_ID_13")
		{
			img = "gold_5";
		}
		if(id=="ACHIEVEMENT_ID_14")
		{
			img = "gold_3";
		}
		if(id=="ACHIEVEMENT_ID_15")
		{
			img = "gold_5";
		}
		
		if(id=="ACHIEVEMENT_ID_16")
		{
			img = "rainbow_1";
		}
		if(id=="ACHIEVEMENT_ID_17")
		{
			img = "gold_1";
		}
		
		if(id=="ACHIEVEMENT_ID_18")
		{
			img = "skull_3";
		}
		if(id=="ACHIEVEMENT_ID_19")
		{
			img = "fire_1";
		}
		
		if(id=="ACHIEVEMENT_ID_20")
		{
			img = "all_1";
		}
		if(id=="ACHIEVEMENT_ID_21")
		{
			img = "skull_3";
		}
		if(id=="ACHIEVEMENT_ID_22")
		{
			img = "gold_1";
		}
		if(id=="ACHIEVEMENT_ID_23")
		{
			img = "gold_3";
		}
		
		return img;
	}
}
