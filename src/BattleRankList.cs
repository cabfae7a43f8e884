/*
 * Fills one row of the battle ranking list from a single leaderboard entry: the rank number and
 * medal sprite, the player's name, points and flag, and an icon. The icon is downloaded from the
 * entry's URL, or is taken from the shared ranIcons array on the RTMManager object when there is
 * no URL.
 */
using UnityEngine;
using System.Collections;

public class BattleRankList : MonoBehaviour {
	
	
	public UILabel rank;
	public UILabel named;
	public UILabel point;
	public UITexture icon;
	public UISprite rankImg;
	public UISprite flagImg;

	private string id = string.Empty;
    private string iconUrl = string.Empty;
	// Use this for initialization
	void Start () {
	}
	
	public void setRank(int ranking,string pid,string url,string pcountry,string pname,int ppoint)
	{
		Debug.Log("rank:"+ranking +" name:" + pname +" point:"+ppoint+" country:"+pcountry);
		rank.text = ranking.ToString();
		rankImg.spriteName = "medal_"+ranking;
        // Rank 0 gets a different background, an empty rank label and an arrow sprite in place of
        // the medal.
        if (ranking == 0)
        {
            GetComponent<UISprite>().spriteName = "text_box_3";
			rank.text = string.Empty;
			rankImg.spriteName ="arrow_1";
        }
		id = pid;		
		// The URL is compared with the literal text "null", not with a null reference.
		if(url != "null"){
			iconUrl = url;
			StartCoroutine(setProfileImg());
		}else{
			// Parses the last six characters of the id as a number and takes it modulo 23, so an
			// id ending "000047" selects icon 47 % 23 = 1; the id needs at least six trailing
			// digits.
			int iconIndex = int.Parse(id.Substring(id.Length-6,6))%23;
			icon.mainTexture = GameObject.Find("Panel_RTM").GetComponent<RTMManager>().ranIcons[iconIndex];			
		}
		flagImg.spriteName = pcountry.ToLower()+"-hd";
		named.trueTypeFont = Vars.andoidManager.checkCharTexture(pname);
		named.text = pname;
		point.text = ppoint.ToString();
	}
	
	private IEnumerator setProfileImg()
	{
        WWW www = new WWW(iconUrl);
        yield return www;
        icon.mainTexture = www.texture;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
