/*
 * Holds one editor grid cell's bubble code and draws it. Code 0 is an empty 60 x 60 sprite, any
 * other code a 70 x 70 "bubble_" sprite, with child sprites named "Creeper" for codes 31 and 33
 * and "ice" for codes above 100. setNum changes the code when a level is loaded; setBubbleClick
 * and OnTriggerEnter change it while painting, following the BaseGame flags that ToolManager sets.
 * isRemove empties the cell, and a selected 99 freezes a cell holding 1 to 8 by adding 100; getNum
 * returns the code for saving.
 */
using UnityEngine;

public class bubbleScript : MonoBehaviour {

	public UISprite sprite;

	/// <summary>
	/// Bubble code: 0 for empty, a sprite number otherwise, or 100 plus the base number when
	/// frozen.
	/// </summary>
	private int bubbleNum = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void setBubble(){
	
	}

	public int getNum(){
		return bubbleNum;
	}

	/// <summary>
	/// Rebuilds the cell from a stored code. A frozen code such as 105 first takes the plain path,
	/// which removes old overlays; it is then redrawn as "bubble_5" with a new ice child at depth
	/// 10 above the base sprite.
	/// </summary>
	public void setNum(int num){

		bubbleNum = num;
		if(bubbleNum == 0){
			sprite.spriteName = "bubble_empty";
			sprite.height = 60;
			sprite.width = 60;
			if(transform.FindChild("Creeper")){
				Destroy(transform.FindChild("Creeper").gameObject);

			}
			if(transform.FindChild("ice")){
				Destroy(transform.FindChild("ice").gameObject);

			}
		}else{
			sprite.spriteName = "bubble_" + bubbleNum;
			
			sprite.height = 70;
			sprite.width = 70;

			// Codes 31 to 34 never keep ice; 31 and 33 get a creeper overlay, and 32 and 34 lose
			// any old one.
			if(bubbleNum == 31 || bubbleNum == 32 || bubbleNum == 33 || bubbleNum == 34){
				if(transform.FindChild("ice")){
					Destroy(transform.FindChild("ice").gameObject);
				}
				if(bubbleNum == 31){
					makeCreeper();
				}else if(bubbleNum == 33){
					makeCreeper();

				}else if(transform.FindChild("Creeper")){
					Destroy(transform.FindChild("Creeper").gameObject);
				}
			}else{
				sprite.enabled = true;
				
				if(transform.FindChild("Creeper")){
					Destroy(transform.FindChild("Creeper").gameObject);	
				}
				if(transform.FindChild("ice")){
					Destroy(transform.FindChild("ice").gameObject);
				}
			}

			if(num > 100){

				sprite.spriteName = "bubble_" + (bubbleNum - 100);
				sprite.height = 70;
				sprite.width = 70;

				Debug.Log("make Ice");

				GameObject ice =  new GameObject();
				ice.name = "ice";
				UISprite spr = ice.AddComponent<UISprite>();
				ice.transform.parent = transform;
				spr.atlas = sprite.atlas;
				spr.spriteName = "bubble_99";
				spr.MakePixelPerfect();
				spr.depth = 10;
				
				ice.transform.localPosition = new Vector3(0,0,0);

			}
		}
	}

	/// <summary>
	/// Paints on click with the same rules as OnTriggerEnter, but does not need
	/// BaseGame.isMouseDown.
	/// </summary>
	void setBubbleClick(){

		Vector3 pos = Input.mousePosition;
		// Uses the same virtual 1280-high space as ToolManager; clicks below y -500 leave the cell
		// untouched.
		float pY = (pos.y - Screen.height/2) * (1280f/Screen.height);
		
		if(pY < -500){
			return;
		}


		if(BaseGame.isRemove){
			sprite.spriteName = "bubble_empty";
			sprite.height = 60;
			sprite.width = 60;
			bubbleNum = 0;
			
			if(transform.FindChild("Creeper")){
				Destroy(transform.FindChild("Creeper").gameObject);	
			}
			if(transform.FindChild("ice")){
				Destroy(transform.FindChild("ice").gameObject);
			}
			return;
		}
		Debug.Log(BaseGame.selectBubbleNum + "   "+bubbleNum);

		// Freezing only applies to codes 1 to 8, so empty, already frozen or special cells are
		// skipped; code 5 becomes 105 and keeps its sprite under the ice child.
		if(BaseGame.selectBubbleNum == 99){
			if(bubbleNum == 0) return;
			if(bubbleNum > 8) return;


			Debug.Log("make Ice");
			
			GameObject ice =  new GameObject();
			ice.name = "ice";
			UISprite spr = ice.AddComponent<UISprite>();
			ice.transform.parent = transform;
			spr.atlas = sprite.atlas;
			spr.spriteName = "bubble_99";
			spr.MakePixelPerfect();
			spr.depth = 10;
			
			ice.transform.localPosition = new Vector3(0,0,0);

			bubbleNum = bubbleNum + 100;
			return;
		}

		if(BaseGame.selectBubbleNum == 0){
			sprite.spriteName = "bubble_empty";
			sprite.height = 60;
			sprite.width = 60;
		}else{
			sprite.spriteName = "bubble_" + BaseGame.selectBubbleNum;
			
			sprite.height = 70;
			sprite.width = 70;
		}
		bubbleNum = BaseGame.selectBubbleNum;

		
		if(bubbleNum == 31 || bubbleNum == 32 || bubbleNum == 33 || bubbleNum == 34){
			if(transform.FindChild("ice")){
				Destroy(transform.FindChild("ice").gameObject);
			}
			if(bubbleNum == 31){
				makeCreeper();
			}else if(bubbleNum == 33){
				makeCreeper();
				
			}else if(transform.FindChild("Creeper")){
				Destroy(transform.FindChild("Creeper").gameObject);
			}
		}else{
			
			sprite.enabled = true;
			
			if(transform.FindChild("Creeper")){
				Destroy(transform.FindChild("Creeper").gameObject);	
			}
			if(transform.FindChild("ice")){
				Destroy(transform.FindChild("ice").gameObject);
			}
		}


	}

	/// <summary>
	/// Paints when another collider enters this cell's trigger, but only while BaseGame.isMouseDown
	/// is set; otherwise it follows the same rules as setBubbleClick.
	/// </summary>
	void OnTriggerEnter(Collider other) {

		Vector3 pos = Input.mousePosition;
		float pY = (pos.y - Screen.height/2) * (1280f/Screen.height);
		
		if(pY < -500){
			return;
		}

		if(BaseGame.isMouseDown == false) return;

		if(BaseGame.isRemove){
			sprite.spriteName = "bubble_empty";
			sprite.height = 60;
			sprite.width = 60;
			bubbleNum = 0;
			if(transform.FindChild("Creeper")){
				Destroy(transform.FindChild("Creeper").gameObject);	
			}
			if(transform.FindChild("ice")){
				Destroy(transform.FindChild("ice").gameObject);
			}
			return;
		}
		Debug.Log(BaseGame.selectBubbleNum + "   "+bubbleNum);
		
		if(BaseGame.selectBubbleNum == 99){
			if(bubbleNum == 0) return;
			if(bubbleNum > 8) return;
			
			
			Debug.Log("make Ice");
			
			GameObject ice =  new GameObject();
			ice.name = "ice";
			UISprite spr = ice.AddComponent<UISprite>();
			ice.transform.parent = transform;
			spr.atlas = sprite.atlas;
			spr.spriteName = "bubble_99";
			spr.MakePixelPerfect();
			spr.depth = 10;
			
			ice.transform.localPosition = new Vector3(0,0,0);
			
			bubbleNum = bubbleNum + 100;
			return;
		}
		
		if(BaseGame.selectBubbleNum == 0){
			sprite.spriteName = "bubble_empty";
			sprite.height = 60;
			sprite.width = 60;
		}else{
			sprite.spriteName = "bubble_" + BaseGame.selectBubbleNum;
			
			sprite.height = 70;
			sprite.width = 70;
		}
		bubbleNum = BaseGame.selectBubbleNum;
		
		
		if(bubbleNum == 31 || bubbleNum == 32 || bubbleNum == 33 || bubbleNum == 34){
			if(transform.FindChild("ice")){
				Destroy(transform.FindChild("ice").gameObject);
			}
			if(bubbleNum == 31){
				makeCreeper();
			}else if(bubbleNum == 33){
				makeCreeper();
				
			}else if(transform.FindChild("Creeper")){
				Destroy(transform.FindChild("Creeper").gameObject);
			}
		}else{
			
			sprite.enabled = true;
			
			if(transform.FindChild("Creeper")){
				Destroy(transform.FindChild("Creeper").gameObject);	
			}
			if(transform.FindChild("ice")){
				Destroy(transform.FindChild("ice").gameObject);
			}
		}
	}

	/// <summary>
	/// Replaces any old creeper with a new one at depth 10 and alpha 0.7, squashed to 70% height.
	/// For 33 it hangs from a left pivot at x -20; for 31 it is mirrored with x scale -1 and a
	/// right pivot placed at 20 minus its width.
	/// </summary>
	void makeCreeper(){
		Debug.Log("makeCreeper");

		if(transform.FindChild("Creeper")){
			Destroy(transform.FindChild("Creeper").gameObject);
		}

		GameObject creeper =  new GameObject();
		creeper.name = "Creeper";
		UISprite spr = creeper.AddComponent<UISprite>();
		creeper.transform.parent = transform;
		spr.atlas = sprite.atlas;
		spr.spriteName = "creeper";
		spr.MakePixelPerfect();
		spr.depth = 10;
		if(bubbleNum == 33){
			spr.transform.localScale = new Vector3(1,0.7f,1);
			spr.pivot = UIWidget.Pivot.Left;
			spr.transform.localPosition = new Vector3(-20,0,0);
		}
		if(bubbleNum == 31){
			spr.transform.localScale = new Vector3(-1,0.7f,1);
			spr.pivot = UIWidget.Pivot.Right;
			spr.transform.localPosition = new Vector3(-spr.width + 20,0,0);
		}
		spr.alpha = 0.7f;
	}
}
