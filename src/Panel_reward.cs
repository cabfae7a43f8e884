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

	/// <summary>
	/// Vars.achievementComplete is a list of ids, each followed by a comma, such as "A,B,". Split
	/// then leaves an empty last entry, which the loop skips by stopping at Length-1.
	/// </summary>
	void init()
	{
		

		char a = ',';
		string[] complete = Vars.achievementComplete.Split(a);


		foreach(Transform child in grid.transform)
		{
			Destroy(child.gameObject);
		}

		char c = '_';
		// Rows whose index is even get a light blue tint, giving alternating row colours.
		for(int i=0;i<complete.Length-1;i++)
		{

			GameObject obj = NGUITools.AddChild(grid.gameObject, listPrefab);
			obj.transform.localScale = new Vector3(1, 1, 1);
			obj.name = "list_"+i;
			
			if(i%2==0)
			{
				obj.GetComponent<UISprite>().color = new Color(0.8f,0.9f,0.95f);
			}
			
			
			GPAchievement ac =  SA_Singleton<GooglePlayManager>.instance.GetAchievement(complete[i]);


			// Reward codes have the form type_count, for example "gold_3" becomes type gold and
			// count 3. An unknown type sets no sprite, but name[1] is still used.
			string[] name = getImgName(complete[i]).Split(c);
			if(name[0] == "gold")
			{
				obj.GetComponent<RewardList>().setType("gold");
				obj.transform.FindChild("img").GetComponent<UISprite>().spriteName ="bubble_item_gold";

			}

			if(name[0] == "skull")
			{
				obj.GetComponent<RewardList>().setType("skull");
				obj.transform.FindChild("img").GetComponent<UISprite>().spriteName ="bubble_item_skull";
			}

			if(name[0] == "all")
			{
				obj.GetComponent<RewardList>().setType("all");
				obj.transform.FindChild("img").GetComponent<UISprite>().spriteName ="all";
				
			}

			if(name[0] == "guide")
			{
				obj.GetComponent<RewardList>().setType("guide");
				obj.transform.FindChild("img").GetComponent<UISprite>().spriteName ="bubble_item_3";
				
			}


			if(name[0] == "rainbow")
			{
				obj.GetComponent<RewardList>().setType("rainbow");
				obj.transform.FindChild("img").GetComponent<UISprite>().spriteName ="bubble_item_4";
				
			}

			if(name[0] == "fire")
			{
				obj.GetComponent<RewardList>().setType("fire");
				obj.transform.FindChild("img").GetComponent<UISprite>().spriteName ="bubble_item_2";
				
			}


			obj.transform.FindChild("itemCount").GetComponent<UILabel>().text ="x"+name[1];
			obj.GetComponent<RewardList>().setCount(name[1]);


			obj.GetComponent<RewardList>().setId(complete[i]);

			
			// The raw id is shown as the name until Google Play supplies the achievement's real
			// name and description.
			obj.transform.FindChild("name").GetComponent<UILabel>().text =complete[i];
			if(ac!=null)
			{

				obj.GetComponent<RewardList>().id= ac.id;
				obj.transform.FindChild("name").GetComponent<UILabel>().trueTypeFont =Vars.andoidManager.checkCharTexture(ac.name);
				obj.transform.FindChild("name").GetComponent<UILabel>().text =ac.name;


				obj.transform.FindChild("script").GetComponent<UILabel>().trueTypeFont =Vars.andoidManager.checkCharTexture(ac.description);
				obj.transform.FindChild("script").GetComponent<UILabel>().text =ac.description;
			}
			
			
		}



		grid.repositionNow = true;

		scroll.target.y =0;
		scroll.enabled = true;
	}

	/// <summary>
	/// Maps an achievement id to its reward code. Any id not listed here falls back to "skull_5".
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
