/*
 * Runs a six-page collection book with nine cells per page. Cell i of page p reads index p*9+i
 * from the parallel arrays starCount and itemName. checkNew finds the highest star threshold
 * reached, sets the new-reward badge and reports newly earned collections to achievements. init
 * redraws the current page, grants and saves each reached reward above the saved Vars.checkedStar,
 * and queues it in getList. showGetItem then shows one queued reward at a time, and nextGet
 * advances to the next. Page buttons play a page-turn animation that calls init partway through,
 * and close saves checkedStar before hiding the panel.
 */
using UnityEngine;

public class Panel_Book : MonoBehaviour {

	int curPage = 0;
	int startCollectionNum = 0;
	public GameObject[] collections;
	public GameObject newImg;
	
	int curStar = 0;
	int totalPage = 6; //전체 페이지
	/// <summary>
	/// Thresholds ascend across 54 entries, enough for six pages of nine. The three trailing zeros
	/// mark unused cells and end both loops in checkNew.
	/// </summary>
	int[] starCount = new int[]{9, 15, 24, 36, 45, 51, 63, 69, 75, 81, 90, 96
	, 108, 120, 126, 138, 150, 159, 165, 171, 174, 186, 195
	, 210, 222, 240, 246
	, 264, 276, 285, 294, 300, 309, 315, 324, 330, 336, 342, 348, 354, 360,
	366, 372, 378, 384, 390, 396, 405, 411, 417, 420, 0, 0, 0};
		
	/// <summary>
	/// Same length and order as starCount. Each name splits on '_' into
	/// "item_&lt;slot&gt;_&lt;amount&gt;", "key_&lt;amount&gt;", "gold_&lt;amount&gt;",
	/// "skull_&lt;amount&gt;" or "collection_&lt;number&gt;"; "null" marks an empty cell.
	/// </summary>
	string[] itemName = new string[]{"collection_1", "item_0_1", "collection_2", "collection_3",
		"item_3_1","collection_4","item_2_1", "collection_5", "key_1", "collection_6", "item_1_1",
		"collection_7", "skull_1","collection_8","gold_3", "collection_9", "collection_10",
		"key_1","collection_11",
		"item_3_1","item_2_1","collection_12", "gold_3","collection_13", "skull_3","collection_14",
		"item_1_1","collection_15", "key_1","collection_16","gold_3","collection_17","collection_18",
		"collection_19", "item_1_1","collection_20", "gold_5","collection_21","item_0_1","skull_3",
		"collection_22","item_2_1","gold_5","collection_23","collection_24","collection_25",
		"item_3_1","skull_3","collection_26","collection_27","collection_28","null","null",
		"null"};
		
	public UILabel pageLabel;
	
	public UISprite[] pages;
	public UISprite pageImg_1;
	public UISprite pageImg_2;
	public UISprite pageImg_3;
	
	public GameObject nextBtn;
	public GameObject prevBtn;
	
	/// <summary>
	/// One slot per cell of the current page. A non-empty entry is a reward that init has granted
	/// but showGetItem has not yet shown.
	/// </summary>
	string[] getList = new string[9];
	
	public GameObject getPanel;
	public GameObject objPanel;
	public UISprite getImg;
	public UILabel getCount;
	public UILabel starCountTxt;
	
	void Awake(){
		
	}
	
	void checkSize(){
		objPanel.transform.localScale = new Vector3 (Vars.screenWid,Vars.screenWid,1);	
	}
	
	void Start () {	
		checkSize ();
		prevBtn.SetActive (false);
		pageImg_1.enabled = false;
		pageImg_2.enabled = false;
		pageImg_3.enabled = false;
		
		newImg.SetActive (false);
		getPanel.SetActive (false);
		
		// checkNew runs 0.3 seconds after Start rather than at once.
		Invoke("checkNew",0.3f);
	}
	
	void Update () {
		// Pressing A re-runs checkNew.
		if(Input.GetKeyDown(KeyCode.A)){
			checkNew();
		}
	}
	
	void checkNew(){
		// Reloaded from PlayerPrefs on every call, so any in-memory value that was not saved is
		// replaced here.
		Vars.checkedStar = PlayerPrefs.GetInt("checkedStar");
		curStar = 0;
		// Finds the highest threshold reached, e.g. 40 stars lies between 36 and 45 so curStar is
		// 36; below 9 stars curStar stays 0; from 420 on, the zero padding after it is no bound.
		for(int i = 0; i < starCount.Length - 1; i++){
			// Only one index can pass this test because thresholds ascend, so the badge is set at
			// most once. Below 9 stars the badge is left as it was.
			if(starCount[i] != 0 && starCount[i] <= Vars.totalStar && (Vars.totalStar < starCount[i + 1] || starCount[i + 1] == 0)){
				curStar = starCount[i];
				if(Vars.checkedStar < curStar){
					hasNew();
				} else {
					noNew();	
				}
				
	
			}
		}
		
		// The first threshold not yet reached gives the number of collections earned, e.g. 40
		// stars stops at index 4, so four collections; only increases are sent to the
		// achievements; from 420 on, the first zero of the padding ends the count.
		for(int i = 0; i < starCount.Length; i++){
			if(Vars.totalStar < starCount[i] || starCount[i] == 0){
				int collectionNum = i;
				if(collectionNum > Vars.collectionCount){
					// Example: with Vars.collectionCount at 2 and four collections now earned,
					// achievements 15 and 16 each receive an increment of 2, and then the new
					// count is saved.
					if(Vars.gpgManager != null) { Vars.gpgManager.unlockAchievmnet(15, collectionNum - Vars.collectionCount); }	
					if(Vars.gpgManager != null) { Vars.gpgManager.unlockAchievmnet(16, collectionNum - Vars.collectionCount); }
					Vars.collectionCount = collectionNum;
					PlayerPrefs.SetInt("collectionCount", Vars.collectionCount);
				}
				return;	
			}
		}
	}
	
	void hasNew(){
		newImg.SetActive (true);
	}
	
	void noNew(){
		newImg.SetActive (false);
	}
	
	
	
	void init(){
		checkNew ();
		// Cleared so that only rewards granted on this page are queued for the popup.
		for(int i = 0; i < getList.Length; i++){
			getList[i] = string.Empty;
		}
		Debug.Log("Vars.checkedStar :" + Vars.checkedStar);
		for(int i = 0; i < 9; i++){
			collections[i].transform.FindChild("Label_starCount").GetComponent<UILabel>().text = "" + starCount[curPage*9 + i];
			// A cell above the highest reached threshold is locked: grey window, with no image,
			// count or badge. The trailing threshold 0 never takes this branch.
			if(starCount[curPage*9 + i] > curStar){
				collections[i].GetComponent<UISprite>().spriteName = "book_collection_window_4";
				collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().enabled = false;
				collections[i].transform.FindChild("Label_itemCount").GetComponent<UILabel>().text = string.Empty;
				collections[i].transform.FindChild("hasNew").GetComponent<UISprite>().enabled = false;
			} else {
				string[] data = itemName[curPage*9 + i].Split("_"[0]);
				// Even for a reached cell, the image shows only if its threshold is at most three
				// times Vars.totalStage.
				if(starCount[curPage*9 + i] <= Vars.totalStage*3){
					collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().enabled = true;
				} else {
					collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().enabled = false;	
				}
				// Empty cells are blanked here. setImg matches no kind for them, so the grey
				// window stays.
				if(itemName[curPage*9 + i] == "null"){
					collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().enabled = false;
					collections[i].transform.FindChild("hasNew").GetComponent<UISprite>().enabled = false;
					collections[i].transform.FindChild("Label_itemCount").GetComponent<UILabel>().text = string.Empty;
					collections[i].GetComponent<UISprite>().spriteName = "book_collection_window_4";
				}
				// Cells at or below the saved threshold were rewarded earlier; the others are
				// rewarded now. Because cells ascend, Vars.checkedStar ends at the page's highest
				// reached threshold. It is saved after each grant, so returning to the page grants
				// nothing twice.
				if(starCount[curPage*9 + i] <= Vars.checkedStar){
					collections[i].transform.FindChild("hasNew").GetComponent<UISprite>().enabled = false;
				} else {
					Debug.Log (itemName[curPage*9 + i]);
					addList(i, itemName[curPage*9 + i]);
					Vars.checkedStar = starCount[curPage*9 + i];
					PlayerPrefs.SetInt("checkedStar",Vars.checkedStar);
					Debug.Log("checkedStar : " + Vars.checkedStar);
					collections[i].transform.FindChild("hasNew").GetComponent<UISprite>().enabled = true;	
					
					// The amount is added to the matching counter and saved. For example,
					// "item_2_1" adds 1 to Vars.myItem_2 and "gold_3" adds 3 to Vars.myGold;
					// collections add nothing.
					if(data[0] == "item"){
						if(int.Parse(data[1]) == 0){
							Vars.myItem_0 += int.Parse(data[2]);
							PlayerPrefs.SetInt("myItem_0", Vars.myItem_0);
						} else if(int.Parse(data[1]) == 1){
							Vars.myItem_1 += int.Parse(data[2]);
							PlayerPrefs.SetInt("myItem_1", Vars.myItem_1);
						} else if(int.Parse(data[1]) == 2){
							Vars.myItem_2 += int.Parse(data[2]);
							PlayerPrefs.SetInt("myItem_2", Vars.myItem_2);
						} else if(int.Parse(data[1]) == 3){
							Vars.myItem_3 += int.Parse(data[2]);
							PlayerPrefs.SetInt("myItem_3", Vars.myItem_3);
						}
					} else if(data[0] == "key"){
						Vars.key += int.Parse(data[1]);
						PlayerPrefs.SetInt("key", Vars.key);
					} else if(data[0] == "gold"){
						Vars.myGold += int.Parse(data[1]);
						PlayerPrefs.SetInt("myGold", Vars.myGold);
					} else if(data[0] == "skull"){
						Vars.skull += int.Parse(data[1]);
						PlayerPrefs.SetInt("skull", Vars.skull);
					}
				}
				
				setImg(data,i);
			}
			
			
		}
		// For example, curPage 2 shows "3/6".
		pageLabel.text = "" + (curPage + 1) + "/" + totalPage;
		
		if(curPage == 0){
			prevBtn.SetActive (false);	
		} else {
			prevBtn.SetActive (true);	
		}
		
		if(curPage == totalPage - 1){
			nextBtn.SetActive (false);	
		} else {
			nextBtn.SetActive (true);	
		}
		
		// Every tab is reset to the inactive sprite, then the current page's tab gets the active
		// one. The pages array needs at least totalPage entries.
		for(int i = 0; i < pages.Length; i++){
			pages[i].spriteName = "book_page_2";	
		}
		Debug.Log ("curPage : " + curPage);
		pages [curPage].spriteName = "book_page_1";	
		
		// The reward popup starts half a second after the page is drawn.
		Invoke ("showGetItem", 0.5f);
	}
	
	void setImg(string[] data, int i){
		// Each kind gets its own window sprite. The image is "book_collection_<number>" for
		// collections, "item_<slot>" for items and the kind name for key, gold and skull. The
		// count label reads "X" plus the amount, and is empty for collections.
		if(data[0] == "collection"){
			collections[i].GetComponent<UISprite>().spriteName = "book_collection_window_3";
			collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().spriteName = "book_" + data[0] +"_" + data[1];
			collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().MakePixelPerfect();
			collections[i].transform.FindChild("Label_itemCount").GetComponent<UILabel>().text = string.Empty;
		} else if(data[0] == "item"){
			collections[i].GetComponent<UISprite>().spriteName = "book_collection_window_2";
			collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().spriteName = data[0] +"_" + data[1];
			collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().MakePixelPerfect();
			collections[i].transform.FindChild("Label_itemCount").GetComponent<UILabel>().text = "X" + data[2];
		} else if(data[0] == "key"){
			collections[i].GetComponent<UISprite>().spriteName = "book_collection_window_1";
			collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().spriteName = data[0];
			collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().MakePixelPerfect();
			collections[i].transform.FindChild("Label_itemCount").GetComponent<UILabel>().text = "X" + data[1];
		} else if(data[0] == "gold"){
			collections[i].GetComponent<UISprite>().spriteName = "book_collection_window_2";
			collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().spriteName = data[0];
			collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().MakePixelPerfect();
			collections[i].transform.FindChild("Label_itemCount").GetComponent<UILabel>().text = "X" + data[1];
		} else if(data[0] == "skull"){
			collections[i].GetComponent<UISprite>().spriteName = "book_collection_window_1";
			collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().spriteName = data[0];
			collections[i].transform.FindChild("Sprite_img").GetComponent<UISprite>().MakePixelPerfect();
			collections[i].transform.FindChild("Label_itemCount").GetComponent<UILabel>().text = "X" + data[1];
		}
	}
	
	void addList(int idx, string item){
		getList[idx] = item;
	}
	
	string getStarCount(int num){
		// Returns the threshold of the given cell on the current page; the popup shows it.
		return starCount[curPage * 9 + num].ToString ();
	}
	
	void showGetItem(){
		// Shows only the first queued non-collection reward, then clears it and stops. Collection
		// entries passed on the way are cleared without a popup. Each nextGet call hides the popup
		// and shows the next reward, until the queue is empty and the popup stays hidden.
		for(int i = 0; i < getList.Length; i++){
			if(getList[i] != string.Empty){
				string[] data = getList[i].Split("_"[0]);
				if(data[0] == "collection"){
					getList[i] = string.Empty;
				} else {
					starCountTxt.text = getStarCount(i);
					if(data[0] == "item"){
						if(int.Parse(data[1]) == 0){
							getCount.text = "x" + int.Parse(data[2]);
							getImg.spriteName = "bubble_item_3";
						} else if(int.Parse(data[1]) == 1){
							getCount.text = "x" + int.Parse(data[2]);
							getImg.spriteName = "bubble_item_4";
						} else if(int.Parse(data[1]) == 2){
							getCount.text = "x" + int.Parse(data[2]);
							getImg.spriteName = "bubble_item_2";
						} else if(int.Parse(data[1]) == 3){
							getCount.text = "x" + int.Parse(data[2]);
							getImg.spriteName = "bubble_item_1";
						}
					} else if(data[0] == "key"){
						getCount.text = "x" + int.Parse(data[1]);
						getImg.spriteName = "bubble_item_key";
					} else if(data[0] == "gold"){
						getCount.text = "x" + int.Parse(data[1]);
						getImg.spriteName = "bubble_item_gold";
					} else if(data[0] == "skull"){
						getCount.text = "x" + int.Parse(data[1]);
						getImg.spriteName = "bubble_9";
					}
					
					
					getList[i] = string.Empty;
					getPanel.SetActive(true);
					break;
				}	
			}
		}
	}
	
	void nextGet(){
		getPanel.SetActive (false);
		showGetItem ();
	}
	
	void nextPage(GameObject obj){
		// curPage is clamped to 0..totalPage-1, so pressing next on the last page still replays
		// the animation and redraws the same page.
		curPage++;
		if(curPage > totalPage - 1){
			curPage = totalPage - 1;
		}
		pageAni_1 ();
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_page"), 1.0f);	
		}
	}
	
	void prevPage(GameObject obj){
		curPage--;
		if(curPage < 0){
			curPage = 0;
		}
		pageAni_2 ();
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_page"), 1.0f);	
		}
	}
	
	#region 페이지 애니메이션
	/// <summary>
	/// The forward turn shows frames 1, 2, 3 in 0.1-second steps and redraws the page on frame 3.
	/// The backward turn in pageAni_2 runs frames 3, 2, 1 in 0.2-second steps and redraws on frame
	/// 1.
	/// </summary>
	void pageAni_1(){
		pageImg_1.enabled = true;
		pageImg_2.enabled = false;
		pageImg_3.enabled = false;
		Invoke ("pageAni_1_1", 0.1f);
	}
	
	void pageAni_1_1(){
		pageImg_1.enabled = false;
		pageImg_2.enabled = true;
		pageImg_3.enabled = false;
		Invoke ("pageAni_1_2", 0.1f);
	}
	
	void pageAni_1_2(){
		pageImg_1.enabled = false;
		pageImg_2.enabled = false;
		pageImg_3.enabled = true;
		init ();
		Invoke ("pageAni_1_3", 0.2f);
	}
	
	void pageAni_1_3(){
		pageImg_1.enabled = false;
		pageImg_2.enabled = false;
		pageImg_3.enabled = false;
	}
	
	void pageAni_2(){
		pageImg_1.enabled = false;
		pageImg_2.enabled = false;
		pageImg_3.enabled = true;
		Invoke ("pageAni_2_1", 0.2f);
	}
	
	void pageAni_2_1(){
		pageImg_1.enabled = false;
		pageImg_2.enabled = true;
		pageImg_3.enabled = false;
		Invoke ("pageAni_2_2", 0.2f);
	}
	
	void pageAni_2_2(){
		pageImg_1.enabled = true;
		pageImg_2.enabled = false;
		pageImg_3.enabled = false;
		init ();
		Invoke ("pageAni_2_3", 0.3f);
	}
	
	void pageAni_2_3(){
		pageImg_1.enabled = false;
		pageImg_2.enabled = false;
		pageImg_3.enabled = false;
	}
	
	#endregion
	
	void close(){	
		// checkNew runs again after 0.3 seconds so the badge reflects the rewards seen on this
		// visit.
		Invoke ("checkNew",0.3f);
		PlayerPrefs.SetInt("checkedStar",Vars.checkedStar);
		Debug.Log("checkedStar : " + Vars.checkedStar);
		gameObject.animation.Play("Panel_Down");
		// After half a second of the Panel_Down animation, closePanel hides the panel through
		// Vars.UI.popupHide and sends "checkRetry" to the object named MenuManager.
		Invoke("closePanel",0.5f);
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);	
		}
	}
	
	void closePanel(){
		Vars.UI.popupHide (gameObject, new Vector3(-1200,0,0));
		GameObject.Find ("MenuManager").SendMessage ("checkRetry");
	}
}
