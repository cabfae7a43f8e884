/*
 * Drives a bubble-level editor scene. It builds a grid of 40 rows, turns mouse input into a
 * pointer position and into the BaseGame flags that each cell reads when painting, and keeps the
 * chosen limit and clear conditions in the limit and target strings. save checks those settings
 * with varCheck, joins the mission JSON, the star-score JSON and each row's LineScript data with
 * '&', writes them through saveFile and captures a PNG preview; load reads the same layout back by
 * position. Update ignores input while isOption is true, and gamePlay turns the saved file number
 * into Vars.curStage before play starts.
 */
using UnityEngine;
using System;
using System.IO;



public class ToolManager : MonoBehaviour {

	public GameObject pointer;
	public GameObject prefab_1;
	public GameObject prefab_2;
	public UIGrid grid;
	public UISlider slider;

	public UILabel savefileNameTxt;
	public UILabel loadfileNameTxt;

	public UILabel randomCount;

	public UISprite currentBubble;

	public UILabel star_1_txt;
	public UILabel star_2_txt;
	public UILabel star_3_txt;

	public GameObject target1;
	public GameObject target2;
	public GameObject target3;
	public GameObject optionPanel;
	/// <summary>
	/// True while the option panel is on screen; Update returns at once then, so no painting
	/// happens.
	/// </summary>
	private bool isOption ;

	public GameObject confirmPanel;

	public UILabel script;

	public GameObject playbtn;

	public GameObject downTxt;
	public GameObject shootTxt;
	public GameObject timerTxt;
	public GameObject bugTxt;
	public GameObject starTxt;

	public UILabel downCount;
	public UILabel shootCount;
	public UILabel timeCount;

	public UILabel bugCount;
	public UILabel starCount;


	/// <summary>
	/// Last slider value applied to the grid scale; it starts at 1, so the scale is only rewritten
	/// once the slider moves.
	/// </summary>
	private float size = 1;

	/// <summary>
	/// Limit kind: NONE, SHOOT or TIMER once chosen; the text "null" means unset and makes varCheck
	/// fail.
	/// </summary>
	private string limit = "null";
	/// <summary>
	/// Clear condition: CLEAR, BUG or STAR once chosen; "null" means unset and makes varCheck fail.
	/// </summary>
	private string target = "null";


	/// <summary>
	/// Mission JSON, rebuilt by every save that passes varCheck.
	/// </summary>
	private string missionString = string.Empty;

	// Use this for initialization
	void Start () {

		// Reset here; only gamePlay sets a real stage number.
		Vars.curStage = 0;

		timerTxt.SetActive(false);
		bugTxt.SetActive(false);
		shootTxt.SetActive(false);
		downTxt.SetActive(false);
		starTxt.SetActive(false);

		target1.SetActive(false);
		target2.SetActive(false);
		target3.SetActive(false);

		playbtn.SetActive(false);

		// Panels are hidden by moving them off screen, here to x 2000, instead of deactivating
		// them.
		confirmPanel.transform.localPosition = new Vector3(2000,0, -55);
	
		makeEmptyBubble();

		// editCheck runs one second after Start; by then the 40 rows created above are in the grid
		// that load fills.
		Invoke("editCheck",1);
	}



	/// <summary>
	/// When Vars.editMap holds a level number, opens that level for editing. Both file names become
	/// "00" plus the number (23 gives "0023"), editMap is cleared so the request is used only once,
	/// and load reads the file. The option panel opens as well, which blocks painting input.
	/// </summary>
	void editCheck(){

		if(Vars.editMap != 0){
			isOption = true;
			optionPanel.transform.localPosition = new Vector3(0,0,-50);
			pointer.transform.localPosition = new Vector3(1000, 1000, 0);

			loadfileNameTxt.text = "00" + Vars.editMap;
			savefileNameTxt.text = "00" + Vars.editMap;
			Vars.editMap = 0;

			load();
		}
		
	}


	/// <summary>
	/// Creates rows 1 to 40 as grid children, odd rows from prefab_1 and even rows from prefab_2,
	/// each 30 units below the last (row 3 at y -90). This order is the order that save writes and
	/// load reads; repositionNow makes the UIGrid lay the rows out again.
	/// </summary>
	void makeEmptyBubble()
	{
		for (int i = 1; i < 41; i++) {
			if(i % 2 == 1){
				var lineObj = NGUITools.AddChild(grid.gameObject, prefab_1);
				lineObj.transform.localScale = new Vector3(1,1,1);
				lineObj.transform.localPosition = new Vector3(0,-(i*30),0);
				lineObj.name = "Line_" + i.ToString();
			}else{
				var lineObj = NGUITools.AddChild(grid.gameObject, prefab_2);
				lineObj.transform.localScale = new Vector3(1,1,1);
				lineObj.transform.localPosition = new Vector3(0,-(i*30),0);
				lineObj.name = "Line_" + i.ToString();
			}

		}

		grid.repositionNow = true;
	
	}


	/// <summary>
	/// The left button paints with the selected bubble. The right button selects bubble 0 and sets
	/// BaseGame.isRemove so cells are emptied. Releasing either button parks the pointer at (1000,
	/// 1000), out of view.
	/// </summary>
	void Update () {
	

		if(isOption == true) return;

		
		if(Input.GetMouseButtonDown(0)){
			BaseGame.isMouseDown = true;
			
		}
		
		if(Input.GetMouseButtonUp(0)){
			BaseGame.isMouseDown = false;
			
			pointer.transform.localPosition = new Vector3(1000, 1000, 0);
		}
		
		if(Input.GetMouseButtonDown(1)){
			changeBubbleAtNum(0);
			BaseGame.isMouseDown = true;
			BaseGame.isRemove = true;
		}
		
		if(Input.GetMouseButtonUp(1)){
			BaseGame.isMouseDown = false;
			BaseGame.isRemove = false;
			
			pointer.transform.localPosition = new Vector3(1000, 1000, 0);
		}
		
		if(BaseGame.isMouseDown == false) return;
		
		
		Vector3 pos = Input.mousePosition;
		// Maps the mouse to a 768 x 1280 space centred on the screen; on a 1536-wide screen, x
		// 1536 gives (1536 - 768) * 0.5 = 384. Screen.width/2 is integer division.
		float pX = (pos.x - Screen.width/2) * (768f/ Screen.width);
		float pY = (pos.y - Screen.height/2) * (1280f/Screen.height);
		
		Vector3 newPos = new Vector3(pX, pY, pos.z);
		
		// The pointer does not follow below y -500, the same cut-off that bubbleScript uses to
		// ignore input.
		if(newPos.y > -500){
			pointer.transform.localPosition = newPos;
			
		}
		
		// Slider value 1 gives a grid scale of (1, 0.95) and 0 gives (0.5, 0.45); this step is
		// only reached while a mouse button is held.
		if(size != slider.value){
			size = slider.value;
			
			grid.transform.localScale = new Vector3( 0.5f +(size) * 0.5f,  0.45f +(size)* 0.5f,1);
		}
		
	}
	
	/// <summary>
	/// Reads the bubble number from the two characters at index 4 of the button's name, so "xxxx07"
	/// selects 7; a shorter name or non-digits there throw. The number is shown in currentBubble,
	/// and each cell reads it through BaseGame.selectBubbleNum.
	/// </summary>
	void changeBubble(GameObject button){
		
		int num = int.Parse( button.name.Substring(4,2));
		BaseGame.selectBubbleNum = num;
		if(num == 0) BaseGame.selectBubbleNum = 0;
		
		currentBubble.spriteName = "bubble_" + BaseGame.selectBubbleNum;
		
	}

	/// <summary>
	/// Same as changeBubble but for a known number; Update passes 0 for the right-button eraser.
	/// </summary>
	void changeBubbleAtNum(int num){
		
		BaseGame.selectBubbleNum = num;
		if(num == 0) BaseGame.selectBubbleNum = 0;
		
		
		currentBubble.spriteName = "bubble_" + BaseGame.selectBubbleNum;
		
	}

	/// <summary>
	/// Every grid child must carry a LineScript, or GetComponent returns null and the call throws;
	/// save and load depend on this in the same way.
	/// </summary>
	void makeClear(){

		foreach (Transform child in grid.transform) {
			child.gameObject.GetComponent<LineScript>().setClear();
		}

	}

	/// <summary>
	/// Hides the pointer and sets isOption, which stops Update from painting until optionClose.
	/// </summary>
	void viewOption(){

		isOption = true;
		optionPanel.transform.localPosition = new Vector3(0,0 , -50);
		pointer.transform.localPosition = new Vector3(1000, 1000, 0);

	}


	void optionClose(){
		isOption  = false;
		optionPanel.transform.localPosition = new Vector3(1000,0 , -50);
	}
	


	void makeRandom(){
		// Only the first rowCount rows, counted from the top of the grid, are randomised; a non-numeric
		// text throws.
		int rowCount = int.Parse(randomCount.text);
		int i = 0;
		foreach (Transform child in grid.transform) {
			if(rowCount > i){
				child.gameObject.GetComponent<LineScript>().setRandom();
			}
			i++;
		}
	}


	/// <summary>
	/// If varCheck fails, the confirm panel shows the message that varCheck wrote to script.
	/// Otherwise it writes 42 '&amp;'-terminated parts: the mission JSON, the star JSON and one
	/// part per row in grid order, which saveFile turns into lines. It then enables playbtn and
	/// grabs a PNG preview.
	/// </summary>
	void save(){

		if(varCheck() == false){
			confirmPanel.transform.localPosition = new Vector3(0,0, -55);
			return ;
		}

		// The saved count is the label that matches the chosen limit; a TIMER limit of 90 gives
		// {"limit":"TIMER","limitCount":"90",...}.
		string limitCount = "0";

		if(limit == "NONE"){
			limitCount = downCount.text;
		}

		if(limit == "SHOOT"){
			limitCount = shootCount.text;
		}

		if(limit == "TIMER"){
			limitCount = timeCount.text;
		}

		string targetCount = "0";

		// CLEAR has no count of its own, so 1 is stored.
		if(target == "CLEAR"){
			targetCount = "1";
		}

		if(target == "BUG"){
			targetCount = bugCount.text;
		}

		if(target == "STAR"){
			targetCount = starCount.text;
		}
		
		missionString = "{\"limit\":\"" + limit +"\",\"limitCount\":\"" + limitCount + "\",\"target\":\"" + target +"\",\"targetCount\":\"" +targetCount +"\"}";

		string map = missionString +"&";

		// Star scores are written unquoted, so the labels must hold numbers for load's JSON parse
		// to succeed.
		map += "{\"star1\":"+ star_1_txt.text +",\"star2\":"+ star_2_txt.text +",\"star3\":"+ star_3_txt.text +"}&";

		foreach (Transform child in grid.transform) {
			map += child.gameObject.GetComponent<LineScript>().getData() + "&";
		}

		saveFile.writeStringToFile(map, savefileNameTxt.text);

		script.text = savefileNameTxt.text + " 데이터가 저장되었습니다.";

		confirmPanel.transform.localPosition = new Vector3(0,0, -55);

		playbtn.SetActive(true);

		// Captures a 450 x 732 area starting at (65, 20) of the current render target and writes
		// it as PNG under the save name. The relative path is resolved against the working
		// directory, and the texture is destroyed afterwards.
		Texture2D image = new Texture2D(450,732,TextureFormat.RGB24,true);
		image.ReadPixels(new Rect(65,20,450,732),0,0,true);
		image.Apply();

		SaveTextureToFile(image,savefileNameTxt.text +".png");
		Destroy(image);

	}




	/// <summary>
	/// Reverses save: part 0 is the mission JSON, part 1 the star JSON, and parts 2 onward hold one
	/// row each in grid order. Mission and star values are read by position, so they depend on the
	/// key order that save writes. A missing file gives null, and nothing changes.
	/// </summary>
	void load(){
		var map = saveFile.readStringFromFile(loadfileNameTxt.text);
		if(map == null) return;

		string[] metaInfo = map.Split('&');
		
		LitJson.JsonData missionJson = LitJson.JsonMapper.ToObject(metaInfo[0]);
		Debug.Log(missionJson[0]);
		Debug.Log(missionJson[1]);
		Debug.Log(missionJson[2]);
		Debug.Log(missionJson[3]);

		limit = missionJson[0].ToString();
		// setLimit resets the count labels to 0, so the loaded count is written after it.
		setLimit();
		if(limit == "NONE")	downCount.text = missionJson[1].ToString();
		else if(limit == "SHOOT") shootCount.text = missionJson[1].ToString();
		else if(limit == "TIMER") timeCount.text = missionJson[1].ToString();

		target = missionJson[2].ToString();
		// setTarget zeroes the count labels, so the loaded count is written after it.
		setTarget();
		if(target == "CLEAR"){}
		else if(target == "BUG") bugCount.text = missionJson[3].ToString();
		else if(target == "STAR") starCount.text = missionJson[3].ToString();

		LitJson.JsonData starJson = LitJson.JsonMapper.ToObject(metaInfo[1]);
		star_1_txt.text = starJson[0].ToString();
		star_2_txt.text = starJson[1].ToString();
		star_3_txt.text = starJson[2].ToString();

		// k starts after the two meta parts; with 40 rows it ends at part 41, within the 43 parts
		// that readStringFromFile returns.
		int k = 2;
		foreach (Transform child in grid.transform) {
			child.gameObject.GetComponent<LineScript>().setData(metaInfo[k]);
			k++;
		}
	}

	void SaveTextureToFile (Texture2D texture, string fileName)
	{
		System.IO.File.WriteAllBytes(fileName, texture.EncodeToPNG());

	}
	
	void backToMenu(){
		Application.LoadLevel("levelSelect");
	}

	/// <summary>
	/// Checks in order and stops at the first problem, writing its message to script. It fails on a
	/// file name over five characters, an unset limit or target, a zero count for the chosen limit
	/// or target, or a zero star score. Only the exact text "0" counts as zero, so an empty label
	/// passes.
	/// </summary>
	bool varCheck(){

		if(savefileNameTxt.text.Length > 5){
			script.text = "파일명을 확인해주세요. 00+레벨 형태로 입력하세요. ex) 0023, 008, 00123 ";
			return false;
		}


		if(limit == "null"){
			script.text =  "제한 조건을 설정해 주세요" ;
			return false;
		}

		if(limit == "NONE"){
			if(downCount.text == "0"){
				script.text =  "몇 번 만에 버블이 내려올것인지 설정해주세요" ;
				return false;
			}
		}

		if(limit == "SHOOT"){
			if(shootCount.text == "0"){
				script.text =  "발사 가능 볼 갯수를 설정해 주세요." ;
				return false;
			}
		}

		if(limit == "TIMER"){
			if(timeCount.text == "0"){
				script.text =  "제한시간을 초 단위로 설정해 주세요" ;
				return false;
			}
		}



		if(target == "null"){
			script.text =  "클리어 조건을 설정해 주세요." ;
			return false;
		}

		if(target == "BUG"){
			if(bugCount.text == "0"){
				script.text =  "무당벌래 목표 수량을 설정해 주세요" ;
				return false;
			}
		}

		if(target == "STAR"){
			if(starCount.text == "0"){
				script.text =  "획득 별 갯수를 설정해주세요. (1~3)" ;
				return false;
			}
		}

		if(star_1_txt.text == "0"){
			script.text =  "첫 번째 별 목표점수를 설정해주세요." ;
			return false;
		}

		if(star_2_txt.text == "0"){
			script.text =  "두 번째 별 목표점수를 설정해주세요." ;
			return false;
		}

		if(star_3_txt.text == "0"){
			script.text =  "세 번째 별 목표점수를 설정해주세요." ;
			return false;
		}


		return true;
	}



	void closeConfirm(){
		playbtn.SetActive(false);
		confirmPanel.transform.localPosition = new Vector3(2000,0, -55);
	}


	/// <summary>
	/// The digit at index 8 of the button name picks the limit: 1 NONE, 2 SHOOT, 3 TIMER. Any other
	/// digit keeps the current limit, and setLimit reapplies it.
	/// </summary>
	void checkMission(GameObject button){
		
		int index = int.Parse (button.name.Substring(8,1));
		
		if(index == 1) limit = "NONE";
		if(index == 2) limit = "SHOOT";
		if(index == 3) limit = "TIMER";

		setLimit();

	}

	/// <summary>
	/// Lights the matching mission_1 to mission_3 sprite through a scene-wide name lookup, shows
	/// only that limit's count widget and zeroes the others, and shows target1 to target3 so a
	/// target can be chosen. SHOOT and TIMER also reset their own count to 0, while NONE keeps
	/// downCount.
	/// </summary>
	void setLimit(){

		if(limit == "NONE"){
			GameObject.Find("mission_1").GetComponent<UISprite>().spriteName = "Bright";
			GameObject.Find("mission_2").GetComponent<UISprite>().spriteName = "Dark";
			GameObject.Find("mission_3").GetComponent<UISprite>().spriteName = "Dark";

			downTxt.SetActive(true);
			
			shootCount.text = "0";
			shootTxt.SetActive(false);
			
			timeCount.text = "0";
			timerTxt.SetActive(false);

			target1.SetActive(true);
			target2.SetActive(true);
			target3.SetActive(true);


		}

		if(limit == "SHOOT"){
			GameObject.Find("mission_1").GetComponent<UISprite>().spriteName = "Dark";
			GameObject.Find("mission_2").GetComponent<UISprite>().spriteName = "Bright";
			GameObject.Find("mission_3").GetComponent<UISprite>().spriteName = "Dark";
			
			downCount.text = "0";
			downTxt.SetActive(false);
			
			shootCount.text = "0";
			shootTxt.SetActive(true);
			
			timeCount.text = "0";
			timerTxt.SetActive(false);

			target1.SetActive(true);
			target2.SetActive(true);
			target3.SetActive(true);


		}

		if(limit == "TIMER"){
			GameObject.Find("mission_1").GetComponent<UISprite>().spriteName = "Dark";
			GameObject.Find("mission_2").GetComponent<UISprite>().spriteName = "Dark";
			GameObject.Find("mission_3").GetComponent<UISprite>().spriteName = "Bright";
			
			downCount.text = "0";
			downTxt.SetActive(false);
			
			shootCount.text = "0";
			shootTxt.SetActive(false);
			
			timeCount.text = "0";
			timerTxt.SetActive(true);

			target1.SetActive(true);
			target2.SetActive(true);
			target3.SetActive(true);


		}

	}


	/// <summary>
	/// Same scheme as checkMission, using the digit at index 7: 1 CLEAR, 2 BUG, 3 STAR.
	/// </summary>
	void checkTarget(GameObject button){
		
		int index = int.Parse (button.name.Substring(7,1));
	
		if(index == 1) target = "CLEAR";
		if(index == 2) target = "BUG";
		if(index == 3) target = "STAR";

		setTarget();

	
	}
	
	/// <summary>
	/// Lights target_1 to target_3 and shows the count widget for the chosen target. CLEAR zeroes
	/// both counts, BUG keeps bugCount and zeroes starCount, and STAR keeps starCount and zeroes
	/// bugCount.
	/// </summary>
	void setTarget(){
		
		if(target == "CLEAR"){
			GameObject.Find("target_1").GetComponent<UISprite>().spriteName = "Bright";
			GameObject.Find("target_2").GetComponent<UISprite>().spriteName = "Dark";
			GameObject.Find("target_3").GetComponent<UISprite>().spriteName = "Dark";
			
			bugCount.text = "0";
			bugTxt.SetActive(false);
			
			starCount.text = "0";
			starTxt.SetActive(false);

			
		}
		
		if(target == "BUG"){
			GameObject.Find("target_1").GetComponent<UISprite>().spriteName = "Dark";
			GameObject.Find("target_2").GetComponent<UISprite>().spriteName = "Bright";
			GameObject.Find("target_3").GetComponent<UISprite>().spriteName = "Dark";

			bugTxt.SetActive(true);
			starCount.text = "0";
			starTxt.SetActive(false);

			
		}
		
		if(target == "STAR"){
			GameObject.Find("target_1").GetComponent<UISprite>().spriteName = "Dark";
			GameObject.Find("target_2").GetComponent<UISprite>().spriteName = "Dark";
			GameObject.Find("target_3").GetComponent<UISprite>().spriteName = "Bright";
			
			bugCount.text = "0";
			bugTxt.SetActive(false);
			
			starTxt.SetActive(true);

		}
		
	}

	/// <summary>
	/// The saved file name is parsed as the stage number, and dungeon mode subtracts 800, so
	/// "00823" becomes stage 23; a name that is not all digits throws.
	/// </summary>
	void gamePlay(){
		Vars.curStage = int.Parse(savefileNameTxt.text) - (Vars.dungeon ? 800 : 0);
		Singleton<Levels>.Instance.Load();
		Application.LoadLevel("MainPlayScene");
	}
	
}
