/*
 * Sets up a stage-select popup for the stage in Vars.curStage and starts or closes it. On Start,
 * setString fills the three fixed labels from the Ranguage table. setStage shows the popup and
 * fills the level, best score, mission icon and the three star sprites. It also stores the
 * mission's mode number in Vars.curMode. startPlay loads MainPlayScene, charging gold first for
 * dungeon stage 15. close plays the exit animation and hides the panel half a second later.
 */
using UnityEngine;
using LitJson;

public class Panel_stageSelect : MonoBehaviour {
	public UILabel stage;
	public UILabel bestScore;
	
	public UISprite mission;
	public UISprite star_1;
	public UISprite star_2;
	public UISprite star_3;

	public UILabel[] labels;

	// Use this for initialization
	void Start () {
		setString();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Needs labels to hold at least three entries. labels[1] gets the CLEAR description here, and
	/// setStage later replaces it when the mission needs a different one.
	/// </summary>
	void setString(){
		if(Vars.andoidManager != null)
		{
			Vars.andoidManager.changeFont(labels);
		}
		labels[0].text = Ranguage.rang["goal"];
		labels[1].text = Ranguage.rang["goalScript_2"];
		labels[2].text = Ranguage.rang["play"];
	}

	/// <summary>
	/// Nothing in this class calls this method. Stages are 1-based here: stage 3 reads its best
	/// score from index 2.
	/// </summary>
	void setStage(){

		Vars.UI.popupShow(gameObject, new Vector3(0, 0, 0));
				
		stage.text = "LEVEL " + Vars.curStage;
		// Reads the normal score table first. The dungeon branch then overwrites both texts, so in
		// dungeon mode only the dungeon score shows.
		bestScore.text = ""+
			 	Vars.getScores[Vars.curStage-1];
		if(Vars.dungeon)
		{
			stage.text = "LEVEL " + Vars.curStage;
			bestScore.text = "" + Vars.getDungeonScores[Vars.curStage-1];
		}
		// Vars.missionData is a JSON array. Element 0 is compared with NONE, SHOOT or TIMER, and
		// element 2 with CLEAR, BUG or STAR. The nine pairs give curMode 1 to 9, with 3 per step
		// of the first key and 1 to 3 for the second. For example, SHOOT with BUG gives 3 + 2 = 5.
		// If no pair matches, the sprite, the description and curMode keep their earlier values.
		JsonData missionData = JsonMapper.ToObject(Vars.missionData);
		if(missionData[0].ToString() == "NONE" && missionData[2].ToString() == "CLEAR"){
			mission.spriteName = "mode_1";
			labels[1].text = Ranguage.rang["goalScript_2"];
			Vars.curMode = 1;
		}
		if(missionData[0].ToString() == "NONE" && missionData[2].ToString() == "BUG"){
			mission.spriteName = "mode_1-1";
			Vars.curMode = 2;
			labels[1].text = Ranguage.rang["goalScript_1"];
		}
		if(missionData[0].ToString() == "NONE" && missionData[2].ToString() == "STAR"){
			mission.spriteName = "mode_1-2";
			// A STAR goal also needs a cleared board, so it shows the CLEAR description that setString sets.
			labels[1].text = Ranguage.rang["goalScript_2"];
			Vars.curMode = 3;
		}
		if(missionData[0].ToString() == "SHOOT" && missionData[2].ToString() == "CLEAR"){
			mission.spriteName = "mode_2";
			labels[1].text = Ranguage.rang["goalScript_2"];
			Vars.curMode = 4;
		}
		if(missionData[0].ToString() == "SHOOT" && missionData[2].ToString() == "BUG"){
			mission.spriteName = "mode_2-1";
			Vars.curMode = 5;
			labels[1].text = Ranguage.rang["goalScript_1"];
		}
		if(missionData[0].ToString() == "SHOOT" && missionData[2].ToString() == "STAR"){
			mission.spriteName = "mode_2-2";
			labels[1].text = Ranguage.rang["goalScript_2"];
			Vars.curMode = 6;
		}
		if(missionData[0].ToString() == "TIMER" && missionData[2].ToString() == "CLEAR"){
			mission.spriteName = "mode_3";
			labels[1].text = Ranguage.rang["goalScript_2"];
			Vars.curMode = 7;
		}
		if(missionData[0].ToString() == "TIMER" && missionData[2].ToString() == "BUG"){
			mission.spriteName = "mode_3-1";
			Vars.curMode = 8;
			labels[1].text = Ranguage.rang["goalScript_1"];
		}
		if(missionData[0].ToString() == "TIMER" && missionData[2].ToString() == "STAR"){
			mission.spriteName = "mode_3-2";
			labels[1].text = Ranguage.rang["goalScript_2"];
			Vars.curMode = 9;
		}

		// A count of n fills the first n sprites and leaves the rest as background. A count above
		// 3 matches no branch, so the sprites stay as they were. Star counts are read at index
		// curStage, not curStage-1.
		if(!Vars.dungeon)
		{
			if(Vars.getStars[Vars.curStage] > 0)
			{
				if(Vars.getStars[Vars.curStage] == 1)
				{
					star_1.spriteName = "star_bg_fill";
					star_2.spriteName = "star_bg__bg";
					star_3.spriteName = "star_bg__bg";
				}
				if(Vars.getStars[Vars.curStage] == 2)
				{
					star_1.spriteName = "star_bg_fill";
					star_2.spriteName = "star_bg_fill";
					star_3.spriteName = "star_bg__bg";
				}
				if(Vars.getStars[Vars.curStage] == 3)
				{
					star_1.spriteName = "star_bg_fill";
					star_2.spriteName = "star_bg_fill";
					star_3.spriteName = "star_bg_fill";
				}
			}
			else
			{
				star_1.spriteName = "star_bg__bg";
				star_2.spriteName = "star_bg__bg";
				star_3.spriteName = "star_bg__bg";
			}
		}
		else
		{
			// Dungeon stages use golekey_big_1 as the filled sprite and golekey_big_2 as the empty
			// one.
			if(Vars.getDungeonStars[Vars.curStage] > 0)
			{
				if(Vars.getDungeonStars[Vars.curStage] == 1)
				{
					star_1.spriteName = "golekey_big_1";
					star_2.spriteName = "golekey_big_2";
					star_3.spriteName = "golekey_big_2";
				}
				if(Vars.getDungeonStars[Vars.curStage] == 2)
				{
					star_1.spriteName = "golekey_big_1";
					star_2.spriteName = "golekey_big_1";
					star_3.spriteName = "golekey_big_2";
				}
				if(Vars.getDungeonStars[Vars.curStage] == 3)
				{
					star_1.spriteName = "golekey_big_1";
					star_2.spriteName = "golekey_big_1";
					star_3.spriteName = "golekey_big_1";
				}
			}
			else
			{
				star_1.spriteName = "golekey_big_2";
				star_2.spriteName = "golekey_big_2";
				star_3.spriteName = "golekey_big_2";
			}
		}
	}

	/// <summary>
	/// Dungeon stage 15 costs gold by Vars.bossHp: 5 for 1, 12 for 2, and nothing for 0. Other
	/// bossHp values start nothing. For example, with 10 gold, bossHp 1 leaves 5 gold, and bossHp 2
	/// calls notEnoughtGold.
	/// </summary>
	void startPlay(){
		if(Vars.dungeon && Vars.curStage==15)
		{
			if(Vars.bossHp==1 && Vars.myGold >= 5)
			{
				Vars.myGold -= 5;
				// Saves the new balance to PlayerPrefs before the scene changes.
				PlayerPrefs.SetInt("myGold", Vars.myGold);
				Vars.UI.setHeart(-1);
				Application.LoadLevel("MainPlayScene");
				Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
			}
			else if(Vars.bossHp==1) Vars.UI.notEnoughtGold();
			if(Vars.bossHp==2 &&Vars.myGold >= 12)
			{
				Vars.myGold -= 12;
				PlayerPrefs.SetInt("myGold", Vars.myGold);
				Vars.UI.setHeart(-1);
				Application.LoadLevel("MainPlayScene");
				Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
			}
			else if(Vars.bossHp==2) Vars.UI.notEnoughtGold();
			if(Vars.bossHp==0)
			{
				Vars.UI.setHeart(-1);
				Application.LoadLevel("MainPlayScene");
				Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
			}
		}
		else 
		{
			Vars.UI.setHeart(-1);
			Application.LoadLevel("MainPlayScene");
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
	}

	/// <summary>
	/// Invoke runs hide after 0.5 seconds so the Panel_Down animation can play first. hide moves
	/// the panel to x 1000 through popupHide.
	/// </summary>
	void close(){
		animation.Play("Panel_Down");
		Invoke("hide", 0.5f);
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
	}
	void hide(){
		Vars.UI.popupHide(gameObject, new Vector3(1000, 0, 0));
	}
}
