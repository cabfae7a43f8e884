/*
 * Shows one player's marker on the stage map. setPlayer stores the player and score and starts
 * setProfileImg, which fills the texture from the player's icon or from a fallback picked in
 * MenuManager. setIcon parents the marker under map and places it above a stage point, and
 * setDepth or setReposition offset stacked markers. Clicking sends the stored score to
 * MenuManager.
 */
using UnityEngine;
using System.Collections;
public class FriendIcon : MonoBehaviour {

	public UITexture textrue;
	public UILabel nametxt;
	public UISprite point;
	GooglePlayerTemplate player;
	string id = string.Empty;
	long rank;
	int pCount;
	public UISprite countBg;
	public UILabel countLabel;
	bool iconSetting;

	long stage;
	public void setPlayer(GooglePlayerTemplate playerData,string pId,long score){
		id = pId;
		rank = score;
		stage = score;
		player = playerData;

		StartCoroutine(setProfileImg());

		// Counts setPlayer calls on this icon; from the second call on, the badge shows that
		// count.
		pCount++;
		if(pCount>1){
			if(countBg != null)
				countBg.enabled = true;
			if(countLabel != null) {
				if(countLabel != null){
					
					countLabel.enabled = true;
				}
			}
			
			if(countLabel != null) 
				countLabel.text = pCount.ToString();
		}else{
			if(countBg != null)
				countBg.enabled = false;
			if(countLabel != null) 
				countLabel.enabled = false;
		}
	}
	public void setReposition(){
		transform.localPosition += new Vector3(15,-10,0);
	}
	IEnumerator setProfileImg(){
		if(player != null){
			if(player.hasIconImage) {
				// Polls every half second and keeps waiting as long as the icon stays null.
				while(player.icon == null){
					yield return new WaitForSeconds(0.5f);
				}
				iconSetting = true;
				setImg(player.icon);

			}else{
				if(!iconSetting){
				// Needs the last six characters of id to be digits; an id ending 000047 gives
				// index 1.
				int idx = int.Parse(id.Substring(id.Length - 6,6)) % 23;
				textrue.mainTexture = GameObject.Find("MenuManager").GetComponent<MenuManager>().texture[idx];
				}
			}
			
		}
		
	}
	void Awake(){

	}
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}
	
	public void setIcon(int stageNum,Vector3 pos){
		transform.parent = GameObject.Find("map").transform;	
		transform.localScale = new Vector3(1,1,1);
		
		// A stage number equal to totalStage is pulled back by one before placing.
		if(stageNum == Vars.totalStage) {
			stageNum = Vars.totalStage - 1;
		}

		
		transform.localPosition = pos+new Vector3(0,70,0);
		// Stages at or past clearLevel sit 20 lower than cleared ones.
		if(stageNum>=Vars.clearLevel){
			transform.localPosition += new Vector3(0,-20,0);
		}
		GetComponent<UISprite>().depth = 20;
		textrue.depth = 19;
		
	}
	public void setName(string id){
		nametxt.text = id;
	}
	public void setImg(Texture img){
		textrue.mainTexture = img;
		textrue.alpha = 1;
	}
	public void setDepth(int num){
		// num 2 moves the marker by 20,20 and lowers every depth by 4, so a higher num draws
		// further back.
		transform.localPosition += new Vector3(10*num,10*num,0);
		textrue.depth -= num*2;
		nametxt.depth -= num*2;
		point.depth -= num*2;
		GetComponent<UISprite>().depth -= num*2;
		
	}
	
	
	private void setStarCount(long star){

		stage = (int)star;
	}
	void onClick(){
		
		// The click sound plays only when Vars.sound is 1; the big icon list is requested either
		// way.
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		
		makeBigIcon();
	}
	void makeBigIcon(){
		// Sends the stage value, set from score in setPlayer; nothing happens if MenuManager lacks a
		// receiver.
		GameObject.Find("MenuManager").SendMessage("makeBigIconList",
			stage, SendMessageOptions.DontRequireReceiver
			);

	}
}
