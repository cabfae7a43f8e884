/*
 * Turns the mission description in Vars.missionData into the shared MissionData state and the
 * mission HUD, then watches that state to decide win or loss. setMission must run first: it parses
 * the JSON, fills the counters, picks the layout, sets Vars.curMode and sets dataLoaded, which
 * gates Update. Other code lowers MissionData.tCount and mCount. Update and the once-per-second
 * timeCheck redraw the counters from them and send winCallback or loseCallback to the Controller
 * object, clearing dataLoaded and cancelling invokes so checking stops. In dungeon stage 15 a boss
 * bar replaces the target display and is drained through setBossHp.
 */
using UnityEngine;
using System.Xml.Serialization;
using LitJson;

public class Panel_Mission : MonoBehaviour {

	public UISprite	targetImg;
	public UILabel		totlaCount;
	public UILabel		curCount;
	
	public GameObject	boss;
	public UISprite		bossHp;
	/// <summary>
	/// Boss health in points; setMission resets both from Vars.bossHp, and the bar width is 20 plus
	/// the remaining fraction of hpSize.
	/// </summary>
	float					bossFullHp	= 340;
	float					bossCurHp	= 340;
	float					hpSize		= 250;
	
	/// <summary>
	/// Target total remembered for BUG and STAR goals; progress is shown as getCount minus the
	/// remaining MissionData.tCount, and zero means the goal type does not use it.
	/// </summary>
	int				getCount;
	
	bool				dataLoaded;
	
	BubbleGrid		_grid;
	
	
	public UILabel		shootCount;
	
	public UISprite	shootCircle;
	public UISprite	shootCircleBack;
	public bool		danger = false;
	float				dangerSndTime = 0;
	
	void Awake(){
		boss.SetActive(false);
	}
	
	/// <summary>
	/// Starts the low-time warning: flashes both shooter circles and plays the warning sound now,
	/// and dangerSndTime makes Update repeat it every second until removeInvoke clears it.
	/// </summary>
	public void setDanger(){
		danger			= true;
		dangerSndTime	= 1;
		shootCircle.GetComponent<TweenColor>().enabled		= true;
		shootCircleBack.GetComponent<TweenColor>().enabled	= true;
		
		if(Vars.sound==1){
			AudioManager.Instance.Play(Vars.snd.getSnd("snd_danger"), 1);
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!dataLoaded)return;
		
		if(dangerSndTime>0){
			dangerSndTime-=Time.deltaTime;
			if(dangerSndTime<=0){
				dangerSndTime=1;
				if(Vars.sound==1){
					AudioManager.Instance.Play(Vars.snd.getSnd("snd_danger"), 1);
				}
			}
		}
		
		if(getCount>0){
			// Example: a goal of 20 with tCount down to 15 shows 5; reaching 0 sends the win once,
			// because clearing dataLoaded stops Update.
			curCount.text	= ""+(getCount-MissionData.tCount);
			if(MissionData.tCount==0){
				dataLoaded	= false;
				GameObject.Find("Controller").SendMessage("winCallback");
				CancelInvoke();
			}
		}
		
		
		if(MissionData.m_type==MissionData.MissionType.SHOOT){
			if(MissionData.mCount>=0){
				shootCount.text	= ""+MissionData.mCount;
			}
			if(MissionData.mCount<0){
				dataLoaded	= false;
				GameObject.Find("Controller").SendMessage("loseCallback");
				CancelInvoke();
			}
		}
		
		if(MissionData.t_type==MissionData.TargetType.CLEAR){
			curCount.text	= ""+_grid.Count;
		}
		
		// Runs after the getCount branch, so for STAR goals the shown number is Vars.starComplete
		// while the win still depends on tCount.
		if(MissionData.t_type==MissionData.TargetType.STAR){
			curCount.text	= ""+Vars.starComplete;
		}
		
	}
	
	/// <summary>
	/// Expects a JSON array of four entries: mission type name, its count (shots or seconds),
	/// target type name and target count. Unknown names fall back to NONE and CLEAR, and int.Parse
	/// throws if either count is not numeric.
	/// </summary>
	public void setMission(){
		JsonData mission = JsonMapper.ToObject(Vars.missionData);
		
		MissionData.MissionType missionType	= MissionData.MissionType.NONE;
		if(mission[0].ToString()=="NONE"){
			missionType	= MissionData.MissionType.NONE;
			if(GameObject.Find("TimeModeAni"))GameObject.Find("TimeModeAni").SetActive(false);
		}
		
		if(mission[0].ToString()=="SHOOT"){
			missionType	= MissionData.MissionType.SHOOT;
			if(GameObject.Find("TimeModeAni"))GameObject.Find("TimeModeAni").SetActive(false);
		}
		if(mission[0].ToString()=="TIMER"){
			missionType	= MissionData.MissionType.TIMER;
		}
		MissionData.m_type = missionType;
		
		
		MissionData.TargetType targetType	= MissionData.TargetType.CLEAR;
		if(mission[2].ToString()=="CLEAR"){
			targetType	= MissionData.TargetType.CLEAR;
		}
		if(mission[2].ToString()=="BUG"){
			targetType	= MissionData.TargetType.BUG;
		}
		if(mission[2].ToString()=="STAR"){
			targetType	= MissionData.TargetType.STAR;
		}
		MissionData.t_type = targetType;

		
		MissionData.mCount = int.Parse(mission[1].ToString());
		
		MissionData.tCount = int.Parse(mission[3].ToString());
		
		//make mission UI
		if(MissionData.m_type==MissionData.MissionType.NONE){
			
			shootCount.enabled		= false;
			shootCircle.spriteName	= "shooter_2";
			
			// With no shot or time limit, the count is passed to BubbleManager as
			// timeBeforeNewRoot instead of being shown.
			GameObject.Find("Controller").GetComponent<BubbleManager>().timeBeforeNewRoot = MissionData.mCount;
		}else
		if(MissionData.m_type==MissionData.MissionType.SHOOT){
			shootCount.text	= ""+MissionData.mCount;
		}else
		if(MissionData.m_type==MissionData.MissionType.TIMER){
			shootCount.text	= ""+MissionData.mCount;
			InvokeRepeating("timeCheck", 1, 1);
		}
		
		if(MissionData.t_type==MissionData.TargetType.CLEAR){
			targetImg.spriteName	= "mission_1";
			totlaCount.enabled		= false;

			_grid					= GameObject.Find("Controller").GetComponent<BubbleGrid>();
			curCount.text			= ""+_grid.Count;
			curCount.transform.localPosition = new Vector3(368,593,0);
		}
		
		if(MissionData.t_type==MissionData.TargetType.BUG){
			totlaCount.text	= "/"+MissionData.tCount;
			getCount = MissionData.tCount;
			curCount.text	= ""+(getCount-MissionData.tCount);
		}
		
		if(MissionData.t_type==MissionData.TargetType.STAR){
			targetImg.spriteName	= "mission_4";
			totlaCount.text	= "/"+MissionData.tCount;
			getCount = MissionData.tCount;
			curCount.text	= ""+(getCount-MissionData.tCount);
		}
		
		
		
		dataLoaded	= true;
		
		//Mode Check
		if(mission[0].ToString()=="NONE" && mission[2].ToString()=="CLEAR"){
			Vars.curMode = 1;
		}
		
		if(mission[0].ToString()=="NONE" && mission[2].ToString()=="BUG"){
			Vars.curMode = 2;
		}
		
		if(mission[0].ToString()=="NONE" && mission[2].ToString()=="STAR"){
			Vars.curMode = 3;
		}
		if(mission[0].ToString()=="SHOOT" && mission[2].ToString()=="CLEAR"){
			Vars.curMode = 4;
		}
		
		if(mission[0].ToString()=="SHOOT" && mission[2].ToString()=="BUG"){
			Vars.curMode = 5;
		}
		
		if(mission[0].ToString()=="SHOOT" && mission[2].ToString()=="STAR"){
			Vars.curMode = 6;
		}
		if(mission[0].ToString()=="TIMER" && mission[2].ToString()=="CLEAR"){
			Vars.curMode = 7;
		}
		
		if(mission[0].ToString()=="TIMER" && mission[2].ToString()=="BUG"){
			Vars.curMode = 8;
		}
		
		if(mission[0].ToString()=="TIMER" && mission[2].ToString()=="STAR"){
			Vars.curMode = 9;
		}
		GameObject.Find("Panel_ShowMode").SendMessage("init");
		
		//Boss Stage for dungeon
		if(Vars.dungeon==true && Vars.curStage==15){
			
			targetImg.enabled	= false;
			totlaCount.enabled	= false;
			curCount.enabled	= false;
			
			boss.SetActive(true);
			
			if(Vars.bossHp==0)bossFullHp = 340;
			if(Vars.bossHp==1)bossFullHp = 340;
			if(Vars.bossHp==2)bossFullHp = 320;
			
			
			bossCurHp	= bossFullHp;
		}
		
	}

	public void setBossHp(){
		Debug.Log("Vars.bossHp "+Vars.bossHp);
		
		// Each hit removes 1 point, or 1.5 when Vars.bossHp is above zero.
		float power = 1;
		if(Vars.bossHp>0){
			power	= 1.5f;
		}
		
		bossCurHp-=power;
		if(bossCurHp<0)bossCurHp=0;
		// Example: 170 of 340 gives 20 + 0.5 * 250 = 145. The cast truncates, so the bar hits its
		// minimum of 20 and the win is sent once remaining health falls below bossFullHp / 250
		// (1.36 for 340), slightly before zero.
		int	size = (int)( 20+( (bossCurHp/bossFullHp)*hpSize )  );
		bossHp.width	= size;
		if(size==20)GameObject.Find("Controller").SendMessage("winCallback");
	}
	
	
	
	/// <summary>
	/// Called each second by InvokeRepeating; while Vars.pause is set the tick is skipped, so
	/// paused time is not counted.
	/// </summary>
	void timeCheck(){
		if(Vars.pause == true)return;
		
		MissionData.mCount--;
		if(MissionData.mCount>=0){
			shootCount.text	= ""+MissionData.mCount;
		}
		// Warnings go out only on the exact seconds 60, 30 and 10, and the Controller need not
		// handle them.
		if(MissionData.mCount==60)GameObject.Find("Controller").SendMessage("timeLeft",60, SendMessageOptions.DontRequireReceiver );
		if(MissionData.mCount==30)GameObject.Find("Controller").SendMessage("timeLeft",30, SendMessageOptions.DontRequireReceiver );
		if(MissionData.mCount==10)GameObject.Find("Controller").SendMessage("timeLeft",10, SendMessageOptions.DontRequireReceiver );
		// From 10 seconds down, every tick calls setDanger, which replays the warning sound and
		// restarts its one-second repeat.
		if(MissionData.mCount<=10)setDanger();
		
		if(MissionData.mCount<0){
			dataLoaded	= false;
			GameObject.Find("Controller").SendMessage("loseCallback");
			CancelInvoke();
		}
		
	}
	
	
	void restartGame_time(){
		dataLoaded	= true;
		CancelInvoke();
		InvokeRepeating("timeCheck", 1, 1);
	}
	
	void restartGame_shoot(){
		dataLoaded	= true;
		shootCount.text	= ""+MissionData.mCount;
		
	}
	
	/// <summary>
	/// Stops the timer and the warning and restores both circles to white; the null checks let it
	/// run even when those sprites are missing.
	/// </summary>
	void removeInvoke(){
		CancelInvoke();
		
		danger			= false;
		dangerSndTime	= 0;
		
		if(shootCircle!=null)shootCircle.GetComponent<TweenColor>().enabled		= false;
		if(shootCircle!=null)shootCircle.color = new Color(1,1,1,1);
		if(shootCircleBack!=null)shootCircleBack.GetComponent<TweenColor>().enabled	= false;
		if(shootCircleBack!=null)shootCircleBack.color = new Color(1,1,1,1);
	}
	
	
	void setShootCount(){
		shootCount.text	= ""+MissionData.mCount;
		
		shootCount.animation.Play("lastCountAni");
	}
	
	
}
