/*
 * Shows the stage goal card at the start of a level while holding Vars.pause, then decides whether
 * a tutorial follows. Start collapses bg to zero height and hides the images. init fills in the
 * mode and goal from Vars.curMode at 0.2 s and opens bg at 0.3 s; hideImg closes it after 1.5 s or
 * on the first click. When the closing tween ends, remove lifts the pause and then shows a stage
 * tutorial card, starts an item tutorial, or destroys the panel. The item tutorial runs through
 * setItemTuto, itemCheck, buyItem and useItem, all keyed on itemNum, and ends in removeSelf.
 */
using System;
using UnityEngine;

public class Panel_ShowMode : MonoBehaviour
{
	public UISprite modeImg;

	public UILabel modeTxt;

	public UISprite targetImg;

	public UILabel targetTxt;

	public UILabel startTxt;

	public UILabel count;

	public GameObject bg;

	public GameObject tuto;

	public UISprite tuto_img_1;

	public UISprite tuto_img_2;

	/// <summary>
	/// Set in remove when a stage tutorial card is shown; while it is true, a click schedules
	/// removeSelf.
	/// </summary>
	private bool isTuto;

	public GameObject itemTuto;

	public GameObject itemBg;

	public GameObject itemBuy;

	/// <summary>
	/// True once setItemTuto runs. It stops viewImg from showing the goal card and makes Update
	/// ignore clicks, so the item tutorial moves on only through its own methods.
	/// </summary>
	private bool isItemTuto;

	public UILabel[] labels;

	private BubbleGrid _grid;

	/// <summary>
	/// Makes the click-to-skip in Update happen only once.
	/// </summary>
	private bool isTouch;

	/// <summary>
	/// Item 0–3 chosen by setItemTuto and read by itemCheck, buyItem and useItem.
	/// </summary>
	private int itemNum;

	public UILabel itemName;

	public UILabel itemScript;

	public UILabel itemName2;

	public UILabel itemScript2;

	public UILabel okbtnTxt;

	public UISprite itemImg;

	public UISprite itemImg2;

	public UISprite arrow;

	public GameObject hand;

	public UISprite curItem;

	private void Awake()
	{
	}

	private void setString()
	{
		if (Vars.andoidManager)
		{
			Vars.andoidManager.changeFont(this.labels);
		}
		this.labels[0].text = Ranguage.rang["goal"];
		this.labels[1].text = Ranguage.rang["goalCount_1"];
		this.labels[2].text = Ranguage.rang["goalTarget1"];
	}

	private void Start()
	{
		if (this.startTxt != null)
		{
			this.startTxt.text = Lang.lagn(2);
		}
		this.tuto.SetActive(false);
		this.setString();
		// The game stays paused from here until remove or removeSelf clears the flag.
		Vars.pause = true;
		base.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.modeImg.enabled = false;
		this.modeTxt.enabled = false;
		this.targetImg.enabled = false;
		this.targetTxt.enabled = false;
		// bg starts with zero height so that viewbg can grow it.
		this.bg.transform.localScale = new Vector3(1f, 0f, 1f);
		// Needs an object named Controller with a BubbleGrid; setInit reads the grid's Count for
		// some modes.
		this._grid = GameObject.Find("Controller").GetComponent<BubbleGrid>();
		if (this.itemBg != null)
		{
			this.itemBg.SetActive(false);
		}
		if (this.itemBuy != null)
		{
			this.itemBuy.SetActive(false);
		}
		if (this.itemTuto != null)
		{
			this.itemTuto.SetActive(false);
		}
	}

	private void init()
	{
		// setInit runs 0.1 s before viewbg, so the sprites and texts are set before they are
		// shown.
		base.Invoke("viewbg", 0.3f);
		base.Invoke("setInit", 0.2f);
	}

	private void viewbg()
	{
		TweenScale tweenScale = this.bg.AddComponent<TweenScale>();
		tweenScale.from = new Vector3(1f, 0f, 1f);
		tweenScale.to = new Vector3(1f, 1f, 1f);
		tweenScale.duration = 0.2f;
		tweenScale.enabled = true;
		this.viewImg();
	}

	private void viewImg()
	{
		// If an item tutorial has already started, the goal card stays hidden and hideImg is not
		// scheduled.
		if (this.isItemTuto)
		{
			return;
		}
		this.modeImg.enabled = true;
		this.modeTxt.enabled = true;
		this.targetImg.enabled = true;
		this.targetTxt.enabled = true;
		// The card closes by itself after 1.5 s unless a click in Update closes it first.
		base.Invoke("hideImg", 1.5f);
	}

	private void setInit()
	{
		// Modes come in three groups. Modes 1–3 use mode_1 and show goalCount_1 with no number;
		// 4–6 use mode_2 and 7–9 use mode_3, each with MissionData.mCount appended. Within each
		// group, the first mode targets mission_1 with the grid's Count, the second bug_sm and the
		// third star_collection, both with MissionData.tCount. For example, mode 5 gives mode_2,
		// goalCount_2 : mCount, bug_sm and goalTarget1 : tCount. Any other mode keeps the texts
		// from setString.
		switch (Vars.curMode)
		{
		case 1:
			this.modeImg.spriteName = "mode_1";
			this.labels[1].text = Ranguage.rang["goalCount_1"];
			this.targetImg.spriteName = "mission_1";
			this.labels[2].text = Ranguage.rang["goalTarget2"] + " : " + this._grid.Count;
			break;
		case 2:
			this.modeImg.spriteName = "mode_1";
			this.labels[1].text = Ranguage.rang["goalCount_1"];
			this.targetImg.spriteName = "bug_sm";
			this.labels[2].text = Ranguage.rang["goalTarget1"] + " : " + MissionData.tCount;
			break;
		case 3:
			this.modeImg.spriteName = "mode_1";
			this.labels[1].text = Ranguage.rang["goalCount_1"];
			this.targetImg.spriteName = "star_collection";
			this.labels[2].text = Ranguage.rang["goalTarget1"] + " : " + MissionData.tCount;
			break;
		case 4:
			this.modeImg.spriteName = "mode_2";
			this.labels[1].text = Ranguage.rang["goalCount_2"] + " : " + MissionData.mCount;
			this.targetImg.spriteName = "mission_1";
			this.labels[2].text = Ranguage.rang["goalTarget2"] + " : " + this._grid.Count;
			break;
		case 5:
			this.modeImg.spriteName = "mode_2";
			this.labels[1].text = Ranguage.rang["goalCount_2"] + " : " + MissionData.mCount;
			this.targetImg.spriteName = "bug_sm";
			this.labels[2].text = Ranguage.rang["goalTarget1"] + " : " + MissionData.tCount;
			break;
		case 6:
			this.modeImg.spriteName = "mode_2";
			this.labels[1].text = Ranguage.rang["goalCount_2"] + " : " + MissionData.mCount;
			this.targetImg.spriteName = "star_collection";
			this.labels[2].text = Ranguage.rang["goalTarget1"] + " : " + MissionData.tCount;
			break;
		case 7:
			this.modeImg.spriteName = "mode_3";
			this.labels[1].text = Ranguage.rang["goalCount_3"] + " : " + MissionData.mCount;
			this.targetImg.spriteName = "mission_1";
			this.labels[2].text = Ranguage.rang["goalTarget2"] + " : " + this._grid.Count;
			break;
		case 8:
			this.modeImg.spriteName = "mode_3";
			this.labels[1].text = Ranguage.rang["goalCount_3"] + " : " + MissionData.mCount;
			this.targetImg.spriteName = "bug_sm";
			this.labels[2].text = Ranguage.rang["goalTarget1"] + " : " + MissionData.tCount;
			break;
		case 9:
			this.modeImg.spriteName = "mode_3";
			this.labels[1].text = Ranguage.rang["goalCount_3"] + " : " + MissionData.mCount;
			this.targetImg.spriteName = "star_collection";
			this.labels[2].text = Ranguage.rang["goalTarget1"] + " : " + MissionData.tCount;
			break;
		}
	}

	private void hideImg()
	{
		this.modeImg.enabled = false;
		this.modeTxt.enabled = false;
		this.targetImg.enabled = false;
		this.targetTxt.enabled = false;
		// The old tween is removed and the new one starts from the current scale, so closing
		// partway through opening shrinks bg from wherever it is.
		UnityEngine.Object.Destroy(this.bg.GetComponent<TweenScale>());
		TweenScale tweenScale = this.bg.AddComponent<TweenScale>();
		tweenScale.from = this.bg.transform.localScale;
		tweenScale.to = new Vector3(1f, 0f, 1f);
		tweenScale.duration = 0.2f;
		tweenScale.enabled = true;
		tweenScale.eventReceiver = base.gameObject;
		// remove runs when this tween finishes.
		tweenScale.callWhenFinished = "remove";
	}

	private void remove()
	{
		// The pause is lifted before Panel_tutorial, if present, receives init; the branches below
		// set it again when they show a card.
		Vars.pause = false;
		if (GameObject.Find("Panel_tutorial"))
		{
			GameObject.Find("Panel_tutorial").SendMessage("init");
		}
		// Checks run in order: normal stage 9, dungeon stage 3 and normal stage 3 show the
		// tutorial card with their count text. Normal stages 4, 10, 20 and 23 start item tutorials
		// 0–3. Every other case destroys the panel at once.
		if (Vars.curStage == 9 && !Vars.dungeon)
		{
			this.isTuto = true;
			Vars.pause = true;
			this.tuto.SetActive(true);
			this.count.text = "44";
			this.tuto_img_1.spriteName = "mode tuto_3";
			this.tuto_img_2.spriteName = "mode tuto_4";
		}
		else if (Vars.curStage == 3 && Vars.dungeon)
		{
			this.isTuto = true;
			Vars.pause = true;
			this.tuto.SetActive(true);
			this.count.text = string.Empty;
			this.tuto_img_1.spriteName = "mode tuto_5";
			this.tuto_img_2.spriteName = "mode tuto_6";
		}
		else if (Vars.curStage == 3 && !Vars.dungeon)
		{
			this.isTuto = true;
			Vars.pause = true;
			// This branch keeps whatever sprites the tutorial images already have.
			this.count.text = "70";
			this.tuto.SetActive(true);
		}
		else if (Vars.curStage == 4 && !Vars.dungeon)
		{
			this.setItemTuto(0);
		}
		else if (Vars.curStage == 10 && !Vars.dungeon)
		{
			this.setItemTuto(1);
		}
		else if (Vars.curStage == 20 && !Vars.dungeon)
		{
			this.setItemTuto(2);
		}
		else if (Vars.curStage == 23 && !Vars.dungeon)
		{
			this.setItemTuto(3);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Update()
	{
		if (this.isItemTuto)
		{
			return;
		}
		// The first click cancels the timed hideImg and closes the card now.
		if (Input.GetMouseButtonDown(0) && !this.isTouch)
		{
			base.CancelInvoke("hideImg");
			this.hideImg();
			this.isTouch = true;
		}
		// isTuto is set only in remove, after the closing tween, so the click that skips the goal
		// card does not also close the tutorial; a later click closes it 0.5 s after.
		if (Input.GetMouseButtonDown(0) && this.isTuto)
		{
			base.Invoke("removeSelf", 0.5f);
		}
	}

	private void removeSelf()
	{
		// Every path that keeps the panel ends here: it unpauses the game and destroys the panel.
		Vars.pause = false;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void setItemTuto(int num)
	{
		Debug.Log("setItemTuto : " + this.isItemTuto);
		// Repeated calls are ignored once an item tutorial is running.
		if (this.isItemTuto)
		{
			return;
		}
		this.isItemTuto = true;
		// Vars.itemTutorial records which item is being taught.
		Vars.itemTutorial = num;
		this.itemNum = num;
		// Items 0–3 use bubble_item_3, 4, 2 and 1, and curItem is placed at x 28, 123, 218 or 315
		// on y -585. The script label's font comes from checkCharTexture for the same text it then
		// shows.
		if (num == 0)
		{
			this.itemImg.spriteName = "bubble_item_3";
			this.itemName.text = "Long Aiming Line";
			this.itemScript.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_0"]);
			this.itemScript.text = Ranguage.rang["itemScript_0"];
			this.curItem.transform.localPosition = new Vector3(28f, -585f, 0f);
			this.curItem.spriteName = "bubble_item_3";
		}
		if (num == 1)
		{
			this.itemImg.spriteName = "bubble_item_4";
			this.itemName.text = "Rainbow Bubble";
			this.itemScript.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_1"]);
			this.itemScript.text = Ranguage.rang["itemScript_1"];
			this.curItem.transform.localPosition = new Vector3(123f, -585f, 0f);
			this.curItem.spriteName = "bubble_item_4";
		}
		if (num == 2)
		{
			this.itemImg.spriteName = "bubble_item_2";
			this.itemName.text = "Fire Bubble";
			this.itemScript.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_2"]);
			this.itemScript.text = Ranguage.rang["itemScript_2"];
			this.curItem.transform.localPosition = new Vector3(218f, -585f, 0f);
			this.curItem.spriteName = "bubble_item_2";
		}
		if (num == 3)
		{
			this.itemImg.spriteName = "bubble_item_1";
			this.itemName.text = "Blue Thunder";
			this.itemScript.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_3"]);
			this.itemScript.text = Ranguage.rang["itemScript_3"];
			this.curItem.transform.localPosition = new Vector3(315f, -585f, 0f);
			this.curItem.spriteName = "bubble_item_1";
		}
		this.okbtnTxt.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["confirmok"]);
		this.okbtnTxt.text = Ranguage.rang["confirmok"];
		// The pause is set again because remove cleared it before calling this.
		Vars.pause = true;
		this.itemTuto.SetActive(true);
		this.itemBg.SetActive(true);
	}

	private void itemCheck()
	{
		// The click sound plays only when Vars.sound is 1.
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		// Second step: itemBg is swapped for itemBuy, hand is moved, and the second name, text and
		// image are filled in for itemNum. The arrow goes to x 26, 123, 217 or 313 at y -530.
		this.itemBg.SetActive(false);
		this.itemBuy.SetActive(true);
		this.hand.transform.localPosition = new Vector3(261f, -470f, 0f);
		if (this.itemNum == 0)
		{
			this.itemImg2.spriteName = "bubble_item_3";
			this.itemName2.text = "Long Aiming Line";
			this.itemScript2.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_0"]);
			this.itemScript2.text = Ranguage.rang["itemScript_0"];
			this.arrow.transform.localPosition = new Vector3(26f, -530f, -3f);
		}
		if (this.itemNum == 1)
		{
			this.itemImg2.spriteName = "bubble_item_4";
			this.itemName2.text = "Rainbow Bubble";
			this.itemScript2.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_1"]);
			this.itemScript2.text = Ranguage.rang["itemScript_1"];
			this.arrow.transform.localPosition = new Vector3(123f, -530f, -3f);
		}
		if (this.itemNum == 2)
		{
			this.itemImg2.spriteName = "bubble_item_2";
			this.itemName2.text = "Fire Bubble";
			this.itemScript2.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_2"]);
			this.itemScript2.text = Ranguage.rang["itemScript_2"];
			this.arrow.transform.localPosition = new Vector3(217f, -530f, -3f);
		}
		if (this.itemNum == 3)
		{
			this.itemImg2.spriteName = "bubble_item_1";
			this.itemName2.text = "Blue Thunder";
			this.itemScript2.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_3"]);
			this.itemScript2.text = Ranguage.rang["itemScript_3"];
			this.arrow.transform.localPosition = new Vector3(313f, -530f, -3f);
		}
	}

	private void buyItem()
	{
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		// Third step: both cards are hidden, and the item is unlocked by setting its lock value to
		// 1. Its count goes up by one, both values are saved to PlayerPrefs, and hand moves to x
		// 31, 121, 216 or 315 at y -580.
		this.itemBg.SetActive(false);
		this.itemBuy.SetActive(false);
		if (this.itemNum == 0)
		{
			Vars.myItem_0_lock = 1;
			PlayerPrefs.SetInt("myItem_0_lock", Vars.myItem_0_lock);
			Vars.myItem_0++;
			PlayerPrefs.SetInt("myItem_0", Vars.myItem_0);
			this.hand.transform.localPosition = new Vector3(31f, -580f, 0f);
		}
		if (this.itemNum == 1)
		{
			Vars.myItem_1_lock = 1;
			PlayerPrefs.SetInt("myItem_1_lock", Vars.myItem_1_lock);
			Vars.myItem_1++;
			PlayerPrefs.SetInt("myItem_1", Vars.myItem_1);
			this.hand.transform.localPosition = new Vector3(121f, -580f, 0f);
		}
		if (this.itemNum == 2)
		{
			Vars.myItem_2_lock = 1;
			PlayerPrefs.SetInt("myItem_2_lock", Vars.myItem_2_lock);
			Vars.myItem_2++;
			PlayerPrefs.SetInt("myItem_2", Vars.myItem_2);
			this.hand.transform.localPosition = new Vector3(216f, -580f, 0f);
		}
		if (this.itemNum == 3)
		{
			Vars.myItem_3_lock = 1;
			PlayerPrefs.SetInt("myItem_3_lock", Vars.myItem_3_lock);
			Vars.myItem_3++;
			PlayerPrefs.SetInt("myItem_3", Vars.myItem_3);
			this.hand.transform.localPosition = new Vector3(315f, -580f, 0f);
		}
	}

	private void useItem()
	{
		// Sends the matching action to Controller. Guide passes the object named Guide and allows
		// no receiver; Rainbow, Fireball and Thunder use the default options.
		if (this.itemNum == 0)
		{
			GameObject.Find("Controller").SendMessage("Guide", GameObject.Find("Guide"), SendMessageOptions.DontRequireReceiver);
		}
		if (this.itemNum == 1)
		{
			GameObject.Find("Controller").SendMessage("Rainbow");
		}
		if (this.itemNum == 2)
		{
			GameObject.Find("Controller").SendMessage("Fireball");
		}
		if (this.itemNum == 3)
		{
			GameObject.Find("Controller").SendMessage("Thunder");
		}
		// The item panel is then hidden and setHandPosition receives itemNum; the panel unpauses
		// and destroys itself 0.5 s later.
		GameObject.Find("Controller").SendMessage("hideUseItemPanel");
		GameObject.Find("Controller").SendMessage("setHandPosition", this.itemNum, SendMessageOptions.DontRequireReceiver);
		base.Invoke("removeSelf", 0.5f);
	}
}
