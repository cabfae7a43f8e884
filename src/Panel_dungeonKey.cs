/*
 * Shows the dungeon key tally out of 40 and turns it into a one-time treasure reward. set fills
 * the counter and gauge, lights a key icon at each threshold reached (17, 30, 40) and gates the
 * open button on dungeon progress. Opening runs a timed chain: getkeyItem, then treasureNext after
 * 2 s, then getItemSetting after 1 s, which grants and saves the tier's reward and sets isGetItem.
 * After that a mouse press resets all dungeon progress and loads the level select scene.
 */
using UnityEngine;

public class Panel_dungeonKey : MonoBehaviour {
	
	public UILabel totalKey;
	public UISprite keyGuage;
	private int getKeyLevel;
	private int keyCount;
	
	public UISprite openBtn;
	public UISprite getKey_1;
	public UISprite getKey_2;
	public UISprite getKey_3;
	
	public GameObject Panel_treature;
	public GameObject treature;
	public GameObject treature2;
	public GameObject eff;
	

	public GameObject lockObj;
	
	public GameObject getGold;
	public GameObject getItem;
	public GameObject getSkull;

	public UISprite goldCount;
	public UISprite itemCount;
	public UISprite skullCount;

	public UISprite titleImg;
	public UISprite keyowned;
	
	/// <summary>
	/// Set only at the end of getItemSetting; Update checks it before allowing the exit.
	/// </summary>
	private bool isGetItem;
	
	public UILabel[] labels;
	
	void init()
	{
		
	}
	
	void setString()
	{
		if (Vars.andoidManager) Vars.andoidManager.changeFont(labels);

		labels[0].text = Ranguage.rang["open_1"];
		labels[1].text = Ranguage.rang["open_2"];
	}	
	
	void set(int kCount)
	{
		setString();

		// A value of 0 at index 15 locks the chest outright. Otherwise, fewer than 17 total
		// dungeon stars dims and disables the button.
		if(Vars.getDungeonStars[15] == 0)
		{
			labels[0].text = Ranguage.rang["lock_1"];
			labels[1].text = Ranguage.rang["lock_2"];
			lockObj.SetActive (true);			
			openBtn.GetComponent<UIButtonMessage>().enabled = false;
		}else if(Vars.totalDungeonStar < 17)
		{
			openBtn.GetComponent<UISprite>().alpha = 0.5f;
			openBtn.GetComponent<UIButtonMessage>().enabled = false;
		}
		
		keyCount = kCount;
		totalKey.text = keyCount.ToString()+"/40";		
		if(keyCount >= 17){
			// Re-enables the button only if index 15 has stars, so a locked chest stays disabled
			// even with 17 or more keys.
			openBtn.GetComponent<UIButtonMessage>().enabled = Vars.getDungeonStars[15] > 0;
			getKeyLevel = 1;
			getKey_1.color = new Color (1f,1f,1f);
			openBtn.color = new Color (1f,1f,1f);
		}
		if(keyCount >= 30){
			getKeyLevel = 2;
			getKey_2.color = new Color (1f,1f,1f);
		}
		if(keyCount >= 40){
			getKeyLevel = 3;
			getKey_3.color = new Color (1f,1f,1f);
		}
		// The gauge is 300 px wide at 40 keys. For 25 keys, 25 / 40 * 300 = 187.5, truncated to
		// 187; counts above 40 are clamped to 300.
		int totalWid = (int)(( keyCount / 40f) *300);
		
		if(totalWid > 300) totalWid =300;
		
		keyGuage.width = totalWid;			
	}
	
	void Start () {
		
		titleImg.spriteName = "text_reward_"+Vars.selectCountry;
		titleImg.MakePixelPerfect();
		
		titleImg.transform.localScale = new Vector3(1.2f,1.2f,1);
		
		keyowned.spriteName = "text_key_"+Vars.selectCountry;
		keyowned.MakePixelPerfect();
		
		Panel_treature.SetActive (true);
		treature.SetActive (false);
		treature2.SetActive (false);
		eff.SetActive (false);							
		getGold.SetActive (false);							
		getItem.SetActive (false);							
		getSkull.SetActive (false);							
		lockObj.SetActive (false);							

		
		// Parks the panel off-screen at the same spot closePanel hides it to. The gauge drawn here
		// uses whatever keyCount already holds, and all three key icons start greyed.
		transform.localPosition = new Vector3(-2000,1500,0);		
		totalKey.text = keyCount.ToString() + "/40";		
		int totalWid = (int)(( keyCount / 40f) * 300);
		
		if(totalWid > 300) totalWid =300;
		
		keyGuage.width = totalWid;	
		getKey_1.color = new Color(0.5f,0.5f,0.5f);
		getKey_2.color = new Color(0.5f,0.5f,0.5f);
		getKey_3.color = new Color(0.5f,0.5f,0.5f);			
	}
	
	// Update is called once per frame
	void Update () {
		// Key A starts the same chest sequence.
		if(Input.GetKeyDown(KeyCode.A))
		{
			getkeyItem();
		}		
		
		// GetMouseButton is true on every frame the button is held, not only the frame it is
		// pressed.
		if(Input.GetMouseButton(0) && isGetItem)
		{
			dungeonDataReset();
			Application.LoadLevel ("levelSelect");
		}
	}
	
	void getkeyItem()
	{
		Panel_treature.SetActive (false);
		treature.SetActive (true);
		
		treature.animation.Play ("TreasureBoxAni");
		
		Invoke ("treasureNext",2);		
	}
	
	void treasureNext ()
	{
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play (Vars.snd.getSnd("snd_box"),0.3f);
		}
		//버튼 누른후 뜨는ㅣ 효과음 
		treature.SetActive (false);
		treature2.SetActive (true);
		eff.SetActive (true);
		
		eff.animation.Play ("TreasureOpenEffect");		
		
		Invoke ("getItemSetting",1);		
	}
	
	void getItemSetting()
	{
		treature2.SetActive (false);
		
		
		// At 40 or more keys the reward is 30 gold, 3 skulls and one of each of the four items.
		// From 30 to 39 it is 15 gold plus items 0 and 2, and from 17 to 29 it is 10 gold. Each
		// total is written to PlayerPrefs right after it changes. Below 17 nothing is granted, yet
		// isGetItem is still set.
		if(keyCount >= 40)
		{	
			getGold.SetActive (true);
			// Visible rewards are spaced 200 apart around the centre: three at -200, 0 and 200;
			// two at -100 and 100; one at 0.
			getGold.transform.localPosition = new Vector3(-200,6,0);
			goldCount.spriteName = "num_reward_4";	
			goldCount.MakePixelPerfect();								
			
			getItem.SetActive (true);
			
			getItem.GetComponent<UISprite>().spriteName = "getItem_1";
			getItem.transform.localPosition = new Vector3(0,0,0);			
			itemCount.spriteName = "num_reward_3";	
			itemCount.MakePixelPerfect();																
			
			getSkull.SetActive (true);
			getSkull.transform.localPosition = new Vector3(200,0,0);	
			
			Vars.myGold += 30;
			PlayerPrefs.SetInt("myGold",Vars.myGold);
			
			Vars.skull += 3;
			PlayerPrefs.SetInt("skull",Vars.skull);
			
			Vars.myItem_0 ++;
			PlayerPrefs.SetInt("myItem_0",Vars.myItem_0);
			
			Vars.myItem_1 ++;
			PlayerPrefs.SetInt("myItem_1",Vars.myItem_1);
			
			Vars.myItem_2 ++;
			PlayerPrefs.SetInt("myItem_2",Vars.myItem_2);
			
			Vars.myItem_3 ++;
			PlayerPrefs.SetInt("myItem_3",Vars.myItem_3);							
		}		
		else if(keyCount >= 30 && keyCount < 40)
		{
			getGold.SetActive (true);
			getGold.transform.localPosition = new Vector3(-100,6,0);
			goldCount.spriteName = "num_reward_2";
			goldCount.MakePixelPerfect ();					
			
			getItem.SetActive (true);
			getItem.GetComponent<UISprite>().spriteName = "getItem_2";
			getItem.transform.localPosition = new Vector3(100,0,0);			
			itemCount.spriteName = "num_reward_3";
			itemCount.MakePixelPerfect ();					
			
			Vars.myGold += 15;
			PlayerPrefs.SetInt("myGold",Vars.myGold);
			
			Vars.myItem_0 ++;
			PlayerPrefs.SetInt("myItem_0",Vars.myItem_0);
			
			Vars.myItem_2 ++;
			PlayerPrefs.SetInt("myItem_2",Vars.myItem_2);						
		}
		else if(keyCount >= 17 && keyCount < 30)
		{
			getGold.SetActive (true);
			getGold.transform.localPosition = new Vector3(0,6,0);
			goldCount.spriteName = "num_reward_1";
			goldCount.MakePixelPerfect ();			
			
			Vars.myGold += 10;
			
			PlayerPrefs.SetInt("myGold",Vars.myGold);
		}
		
		isGetItem = true;
		
	}
	
	void close()
	{
		gameObject.animation.Play ("Panel_Down");
		
		// closePanel runs after 0.5 s, giving the Panel_Down animation time to play before the
		// panel is moved away.
		Invoke ("closePanel",0.5f);
		
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play (Vars.snd.getSnd("snd_btn"),0.3f);
		}
	}
	
	void closePanel ()
	{
		Vars.UI.popupHide(gameObject, new Vector3(-2000,1500,0));	
	}
	
	void dungeonDataReset()
	{
		Vars.dungeon = false;
		Vars.dungeonStage = 1; // 던전 시작 단계로 초기화
		PlayerPrefs.SetInt ("dungeonStage", Vars.dungeonStage);		
		Vars.totalDungeonStar = 0; // 던전에서 획득한 총 별갯수
		
		string sStar = string.Empty; //던전에서 얻은 별을 변수에 넣고 하나의 문자열로 만들기 위해서
		string sScore = string.Empty;
		
		// Each entry appends "0,", so three entries save "0,0,0," with a trailing comma.
		// getDungeonScores must be at least as long as getDungeonStars, since both are indexed by
		// i.
		for (int i=0; i<Vars.getDungeonStars.Length; i++)
		{
			sStar += "0,";
			sScore += "0,";		
			
			Vars.getDungeonStars[i] = 0;
			Vars.getDungeonScores[i] = 0;
		}
		
		PlayerPrefs.SetString("getDungeonStar", sStar);     // 배열을 문자열로 변환해서 내부저장장치에 저장
		PlayerPrefs.SetString("getDungeonScore", sScore);	
		
		// bossHp is cleared in memory only, while dungeonEnable is also saved.
		Vars.bossHp = 0;
		Vars.dungeonEnable = 0;
		
		PlayerPrefs.SetInt ("dungeonEnable",Vars.dungeonEnable);				
	}
}
