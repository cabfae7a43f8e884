/*
 * Runs a step-by-step tutorial overlay, with Vars_tutorial.step as the shared state. handClick
 * moves the step forward, hides the highlight (bg) and the text box, and clears or sets
 * Vars_tutorial.touchEnable. For some steps it calls makeBox, which lays out that step's
 * highlight, hand, text box and item popups. Each step also sets the render queues of the shooter
 * and bubble panels against this panel's 2999. charView/charHide and catView/catHide switch sprite
 * tints between full colour and half grey. objHide/objView move a set of sprites and a label
 * between two depth layers.
 */
using UnityEngine;
using LitJson;

public class Panel_tutorial : MonoBehaviour {
	public SpriteRenderer[] charImg;
	public SpriteRenderer[] catImg;
	public UISprite[] catGuage;

	public UISprite[] sprites;
	public UILabel label;

	public UILabel count;

	int step = 1;

	
	public GameObject bg;
	public GameObject itembg;
	public GameObject itemBuybg;
	/// <summary>
	/// Start gives these two panels queues 2990 and 2991, which is below this panel's 2999. makeBox
	/// later sets either 2990 or 3000 for each step: 3000 draws after this panel and 2990 draws
	/// before it.
	/// </summary>
	public UIPanel shooterPanel;
	public UIPanel bubblePanel;

	public UISprite box;
	public UILabel boxTxt;
	public GameObject hand;
	public UISprite item;
	public GameObject item_count;
	public UISprite item2;
	public GameObject item_count2;
	public UISprite dummyImg;

	public UISprite itemImg_1;
	public UISprite itemImg_2;
	public UISprite arrow;
	public UILabel itemName_1;
	public UILabel itemName_2;
	public UILabel itemText_1;
	public UILabel itemText_2;
	public UILabel buyBtn;
	public UILabel exitBtn;

	/// <summary>
	/// Shown only at step 20, when the hand sprite is hidden. Step 21 reverses this.
	/// </summary>
	public GameObject handBtn;
	public GameObject exitBtnObj;

	// Use this for initialization
	void Start () {
		// Scales the exit button's x by Vars.screenWid so it keeps its relative place on wider
		// screens.
		exitBtnObj.transform.localPosition = new Vector3(exitBtnObj.transform.localPosition.x*Vars.screenWid, exitBtnObj.transform.localPosition.y, 0);

		exitBtn.trueTypeFont = Vars.andoidManager.checkCharTexture(Lang.lagn(3));
		exitBtn.text = Lang.lagn(3);

		handBtn.SetActive(false);
		// Every layout starts from a hidden highlight, hidden item popups and no text box, so
		// makeBox has to turn on whatever each step needs.
		GetComponent<UIPanel>().startingRenderQueue = 2999;
		itembg.SetActive(false);
		itemBuybg.SetActive(false);
		bg.SetActive(false);
		box.enabled = false;
		boxTxt.enabled = false;
		shooterPanel.startingRenderQueue = 2990;
		bubblePanel.startingRenderQueue = 2991;
	}
	/// <summary>
	/// Both groups start greyed, then makeBox builds the layout for the current step.
	/// </summary>
	void init(){
		charHide();
		catHide();
		makeBox();
	}

	/// <summary>
	/// Puts the sprites on depths 9, 10, 11 and so on, and the label on depth 9 and pushed back to
	/// z 13. objView uses depths from 1 and z 0 instead. For example, three sprites go to 9, 10 and
	/// 11 here, and to 1, 2 and 3 in objView.
	/// </summary>
	void objHide(){
		for(int i=0;i<sprites.Length;i++){
			sprites[i].depth = 9 + i;
		}
		label.depth = 9; 
		label.transform.localPosition = new Vector3(0, -46.2f, 13); 
	}
	void objView(){
		for(int i=0;i<sprites.Length;i++){
			sprites[i].depth = 1 + i;
		}
		label.depth = 1;
		label.transform.localPosition = new Vector3(0, -46.2f, 0);
	}
	void charView(){
		for(int i=0;i<charImg.Length;i++){
			charImg[i].color = new Color(1,1,1);
		}
	}
	/// <summary>
	/// A half-grey colour multiplies each sprite's colours by 0.5, which darkens it. The view
	/// methods restore white, which shows the sprites unchanged.
	/// </summary>
	void charHide(){
		for(int i=0;i<charImg.Length;i++){
			charImg[i].color = new Color(.5f,.5f,.5f);
		}
	}
	void catView(){
		for(int i=0;i<catImg.Length;i++){
			catImg[i].color = new Color(1,1,1);
		}
		for(int i=0;i<catGuage.Length;i++){
			catGuage[i].color = new Color(1,1,1);
		}
	}
	void catHide(){
		for(int i=0;i<catImg.Length;i++){
			catImg[i].color = new Color(.5f,.5f,.5f);
		}
		for(int i=0;i<catGuage.Length;i++){
			catGuage[i].color = new Color(.5f,.5f,.5f);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Q, W, A and S switch the character and cat tints directly. Any later makeBox call
		// overrides them.
		if(Input.GetKeyDown(KeyCode.Q)){
			charView();
		}
		if(Input.GetKeyDown(KeyCode.W)){
			charHide();
		}
		if(Input.GetKeyDown(KeyCode.A)){
			catView();
		}
		if(Input.GetKeyDown(KeyCode.S)){
			catHide();
		}
		// Rewritten every frame, so the label always shows the current step.
		count.text = Vars_tutorial.step.ToString();
	}

	/// <summary>
	/// Each click first enables touch, and the steps that need to block input turn it off again.
	/// Steps 1, 2, 3, 5, 7 and 15 only move the step and hide the overlay without calling makeBox.
	/// Their next layout comes from elsewhere. From step 15 it jumps to 20, so makeBox's steps 16
	/// to 19 are never reached from here.
	/// </summary>
	void handClick(){ 
		Vars_tutorial.touchEnable = true;
		Debug.Log("click"+Vars_tutorial.step);
		if(Vars_tutorial.step==1){
			Vars_tutorial.step = 2;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
		}else if(Vars_tutorial.step==2){
			Vars_tutorial.step = 3;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
		}else if(Vars_tutorial.step==3){
			Vars_tutorial.step = 4;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
		}else if(Vars_tutorial.step==4){
			Vars_tutorial.step = 5;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
			// SendMessage without DontRequireReceiver logs an error if Controller has no
			// changeBubble method. Find returns null if no object is named Controller, and the
			// call then throws.
			GameObject.Find("Controller").SendMessage("changeBubble");
			Vars_tutorial.touchEnable = false;
			makeBox();
		}else if(Vars_tutorial.step==5){
			Vars_tutorial.step = 6;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
		}else if(Vars_tutorial.step==6){
			Vars_tutorial.step = 7;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
			Vars_tutorial.touchEnable = false;
			makeBox();
		}else if(Vars_tutorial.step==7){
			Vars_tutorial.step = 8;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
		}else if(Vars_tutorial.step==8){
			Vars_tutorial.step = 9;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false; 
			Vars_tutorial.touchEnable = false;
			makeBox();
		}else if(Vars_tutorial.step==9){
			Vars_tutorial.step = 10;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
			makeBox();
		}else if(Vars_tutorial.step==10){
			Vars_tutorial.step = 11;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
			Vars_tutorial.touchEnable = false;
			makeBox();
		}else if(Vars_tutorial.step==11){
			Vars_tutorial.step = 12;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
			Vars_tutorial.touchEnable = false;
			// DontRequireReceiver lets this pass quietly if Controller has no Guide method. The
			// item sprite is set after the message, so this file's own value is the last one
			// written.
			GameObject.Find("Controller").SendMessage("Guide",item.gameObject, SendMessageOptions.DontRequireReceiver);
			item.GetComponent<UISprite>().spriteName = "bubble_item_3";
			makeBox();
		}else if(Vars_tutorial.step==12){
			Vars_tutorial.step = 13;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
			Vars_tutorial.touchEnable = false;
			makeBox();
		}else if(Vars_tutorial.step==13){
			Vars_tutorial.step = 14;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
			Vars_tutorial.touchEnable = false;
			makeBox();
		}else if(Vars_tutorial.step==14){
			Vars_tutorial.step = 15;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
			Vars_tutorial.touchEnable = false;
			GameObject.Find("Controller").SendMessage("Rainbow",item2.gameObject, SendMessageOptions.DontRequireReceiver);
			item2.GetComponent<UISprite>().spriteName = "bubble_item_4";
			makeBox();
		}else if(Vars_tutorial.step==15){
			// Sends step 15 on to 20, skipping 16 to 19, which have no layout in makeBox.
			Vars_tutorial.step = 20;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
		}else if(Vars_tutorial.step==22){ 
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
		}else if(Vars_tutorial.step==20){
			Vars_tutorial.step = 21;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
			Vars_tutorial.touchEnable = false;
			makeBox();
		}else if(Vars_tutorial.step==21){
			Vars_tutorial.step = 22;
			bg.SetActive(false);
			box.enabled = false;
			boxTxt.enabled = false;
			Vars_tutorial.touchEnable = false;
			makeBox();
		}
	}

	/// <summary>
	/// The step checks are separate ifs, but step holds one value, so at most one block runs. Steps
	/// with no block, such as 16, change nothing.
	/// </summary>
	void makeBox(){
		if(Vars_tutorial.step==1){
			dummyImg.enabled = false;
			bg.SetActive(true);
			bg.transform.localPosition = new Vector3(0, 58, 0); 
			box.enabled = true; 
			box.transform.localPosition = new Vector3(-66, -186, 0);
			boxTxt.enabled = true;
			// Only step 1 sets the text box font. Later steps change only the text and keep this
			// font.
			boxTxt.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["tutorial_1"]);
			boxTxt.text = Ranguage.rang["tutorial_1"];
			// From step 1, both play panels draw after the overlay panel (2999), so they appear in
			// front of it.
			shooterPanel.startingRenderQueue = 3000;
			bubblePanel.startingRenderQueue = 3000;
			charView();
			objHide();
		}
		if(Vars_tutorial.step==2){
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(34, 104, 0); 
			box.enabled = true;
			boxTxt.enabled = true;
			box.transform.localPosition = new Vector3(-66, -186, 0);
			boxTxt.text = Ranguage.rang["tutorial_2"];
			shooterPanel.startingRenderQueue = 3000;
			bubblePanel.startingRenderQueue = 3000;
			charView();
			objHide();
		}		
		if(Vars_tutorial.step==3){
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(334, 5, 0); 
			box.enabled = true;
			boxTxt.enabled = true;
			box.transform.localPosition = new Vector3(-66, -186, 0);
			boxTxt.text = Ranguage.rang["tutorial_3"];
			shooterPanel.startingRenderQueue = 3000;
			bubblePanel.startingRenderQueue = 3000;
			charView();
			objHide();
		}
		if(Vars_tutorial.step==4){
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(112, -380, 0); 
			box.enabled = true;
			boxTxt.enabled = true;
			hand.transform.localPosition = new Vector3(13, -21, 0); 
			box.transform.localPosition = new Vector3(-66, -186, 0);
			boxTxt.text = Ranguage.rang["tutorial_4"];
			shooterPanel.startingRenderQueue = 3000;
			bubblePanel.startingRenderQueue = 3000;
			charView();
			objHide();
			// Runs after objHide, so this one sprite goes back to depth 1 while the others stay at
			// 9 and up.
			sprites[2].depth = 1;
		}
		if(Vars_tutorial.step==5){
			bg.SetActive(true); 
			hand.transform.localPosition = new Vector3(0, 0, 0); 
			bg.transform.localPosition = new Vector3(-255, 98, 0); 
			shooterPanel.startingRenderQueue = 3000;
			bubblePanel.startingRenderQueue = 3000;
			charView();
			objHide();
		}
		if(Vars_tutorial.step==6){
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(-265, 116, 0); 
			box.enabled = true;
			// Step 6 mirrors the box and its text on x to point the other way. Steps 8 and 20 set
			// the scale back to 1. The box position is written three times, and (85, -186) is the
			// one that stays.
			box.transform.localScale = new Vector3(-1,1, 1);
			box.transform.localPosition = new Vector3(93, -191, 0);
			hand.transform.localPosition = new Vector3(23, -38, 0); 
			box.transform.localPosition = new Vector3(93, -191, 0);
			boxTxt.enabled = true;
			boxTxt.transform.localScale = new Vector3(-1,1, 1);
			box.transform.localPosition = new Vector3(85, -186, 0);
			boxTxt.text = Ranguage.rang["tutorial_5"];
			shooterPanel.startingRenderQueue = 3000;
			// Only the bubble panel drops behind the overlay here, while the shooter panel stays
			// in front.
			bubblePanel.startingRenderQueue = 2990;
			charHide();
			catView();
			objHide();
		}
		if(Vars_tutorial.step==7){
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(-211, 108, 0); 
			hand.transform.localPosition = new Vector3(0, 0, 0); 
			shooterPanel.startingRenderQueue = 3000;
			bubblePanel.startingRenderQueue = 3000;
			charHide();
			catHide();
			objHide();
		}
		if(Vars_tutorial.step==8){
			dummyImg.enabled = true;
			// The hand and the highlight are placed far outside the usual coordinates used in the
			// other steps.
			hand.transform.localPosition = new Vector3(-794, 600, 0); 
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(800, -584, 0); 
			box.enabled = true;
			boxTxt.transform.localScale = new Vector3(1,1, 1);
			boxTxt.enabled = true;
			box.transform.localScale = new Vector3(1,1, 1);
			box.transform.localPosition = new Vector3(-66, -186, 0);
			boxTxt.text = Ranguage.rang["tutorial_6"];
			shooterPanel.startingRenderQueue = 2990;
			bubblePanel.startingRenderQueue = 2990;
			charView();
			objHide();
		}
		if(Vars_tutorial.step==9){
			dummyImg.enabled = true;
			itembg.SetActive(true); 
			itembg.transform.localPosition = new Vector3(0, 0, 0); 
			// Raises this panel to 4500 while the item popup is shown. Steps 10 and 13 set it back
			// to 2999.
			GetComponent<UIPanel>().startingRenderQueue = 4500;
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(27, -585, 0); 
			hand.transform.localPosition = new Vector3(0, 13, 0); 
			bubblePanel.startingRenderQueue = 2990;
			charView();
			objHide();
			item.GetComponent<UISprite>().spriteName = "bubble_item_3";
			item_count.SetActive(true);
			// Needs the item to have a child named itemCountBg with a child named Label. If either
			// is missing, FindChild returns null and the line throws.
			item.transform.FindChild("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_1";
			item.transform.FindChild("itemCountBg").FindChild("Label").gameObject.GetComponent<UILabel>().text = "+";
			itemText_1.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_0"]); 
			itemText_1.text = Ranguage.rang["itemScript_0"];
			itemText_2.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_0"]);
			itemText_2.text = Ranguage.rang["itemScript_0"];
		}
		if(Vars_tutorial.step==10){
			// Swaps the item popup for the buy popup and puts this panel back at 2999.
			GetComponent<UIPanel>().startingRenderQueue = 2999;
			itemBuybg.SetActive(true);
			itembg.SetActive(false);
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(750, -585, 0); 
			shooterPanel.startingRenderQueue = 2990;
			bubblePanel.startingRenderQueue = 2990;
			charHide();
			objHide();
		}
		if(Vars_tutorial.step==11){
			
			GetComponent<UIPanel>().startingRenderQueue = 4500;
			itemBuybg.SetActive(false);
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(27, -585, 0); 
			shooterPanel.startingRenderQueue = 2990;
			bubblePanel.startingRenderQueue = 2990;
			charView();
			catView();
			objHide();
		}
		if(Vars_tutorial.step==12){
			dummyImg.enabled = true;
			itembg.SetActive(true); 
			itembg.transform.localPosition = new Vector3(0, 0, 0); 
			GetComponent<UIPanel>().startingRenderQueue = 4500;
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(122, -585, 0); 
			hand.transform.localPosition = new Vector3(0, 13, 0); 
			bubblePanel.startingRenderQueue = 2990;
			charView();
			objHide();
			item2.GetComponent<UISprite>().spriteName = "bubble_item_4";
			item_count2.SetActive(true);
			item2.transform.FindChild("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_1";
			item2.transform.FindChild("itemCountBg").FindChild("Label").gameObject.GetComponent<UILabel>().text = "+";
			
			arrow.transform.localPosition = new Vector3(9,-128,0);
			itemImg_1.spriteName = "bubble_item_4";
			itemImg_2.spriteName = "bubble_item_4";
			itemName_1.text = "RAINBOW BUBBLE";
			itemName_2.text = "RAINBOW BUBBLE";
			itemText_1.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_1"]);
			itemText_1.text = Ranguage.rang["itemScript_1"];
			itemText_2.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_1"]);
			itemText_2.text = Ranguage.rang["itemScript_1"];
		}
		if(Vars_tutorial.step==13){
			hand.transform.localPosition = new Vector3(0, 0, 0);
			GetComponent<UIPanel>().startingRenderQueue = 2999;
			itemBuybg.SetActive(true);
			itembg.SetActive(false);
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(750, -585, 0); 
			shooterPanel.startingRenderQueue = 2990;
			bubblePanel.startingRenderQueue = 2990;
			charHide();
			objHide();
		}
		if(Vars_tutorial.step==14){
			GetComponent<UIPanel>().startingRenderQueue = 4500;
			itemBuybg.SetActive(false);
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(122, -585, 0); 
			shooterPanel.startingRenderQueue = 2990;
			bubblePanel.startingRenderQueue = 2990;
			charView();
			catView();
			objHide();
		}
		if(Vars_tutorial.step==15){
			GetComponent<UIPanel>().startingRenderQueue = 2999;
			itemBuybg.SetActive(false);
			
			hand.transform.localPosition = new Vector3(0, 0, 0);
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(146, 115, 0); 
			shooterPanel.startingRenderQueue = 3000;
			bubblePanel.startingRenderQueue = 3000;
			charView();
			catView();
			objHide();
		}
		if(Vars_tutorial.step==20){
			dummyImg.enabled = true;
			itemBuybg.SetActive(false);
			// From here the player taps handBtn instead of the hand sprite. Step 21 shows the hand
			// again and hides the button.
			hand.SetActive(false);
			handBtn.SetActive(true);
			hand.transform.localPosition = new Vector3(15, -30, 0); 
			bg.SetActive(true); 
			box.enabled = true;
			boxTxt.transform.localScale = new Vector3(1,1, 1);
			boxTxt.enabled = true;
			box.transform.localScale = new Vector3(1,1, 1);
			box.transform.localPosition = new Vector3(-66, -186, 0);
			boxTxt.text = Ranguage.rang["tutorial_7"];
			bubblePanel.startingRenderQueue = 2990;
			charView();
			bg.transform.localPosition = new Vector3(282, 590, 0);
			shooterPanel.startingRenderQueue = 2990;
			bubblePanel.startingRenderQueue = 2990;
			charView();
			objHide();
		}
		
		if(Vars_tutorial.step==21){
			dummyImg.enabled = true;
			itemBuybg.SetActive(false);
			// Ends with objHide and keeps the earlier tints, so cats and characters both stay in
			// full colour.
			hand.SetActive(true);
			handBtn.SetActive(false);
			hand.transform.localPosition = new Vector3(30, -30, 0); 
			bg.SetActive(true);
			charView();
			catView();
			bg.transform.localPosition = new Vector3(-298, 341, 0); 
			shooterPanel.startingRenderQueue = 2990;
			bubblePanel.startingRenderQueue = 2990;
			objHide();
		}
		if(Vars_tutorial.step==22){
			// Turns off dummyImg, which steps 8 onward had turned on, and puts this panel back at
			// 2999. Both play panels return to 3000.
			dummyImg.enabled = false; 
			GetComponent<UIPanel>().startingRenderQueue = 2999;
			itemBuybg.SetActive(false);
			hand.SetActive(true);
			
			hand.transform.localPosition = new Vector3(0, 0, 0);
			bg.SetActive(true); 
			bg.transform.localPosition = new Vector3(321, 213, 0); 
			shooterPanel.startingRenderQueue = 3000; 
			bubblePanel.startingRenderQueue = 3000;
			objHide();
		}
	}
}
