/*
 * Draws an aiming guide as a row of dot sprites stepped along the cannon angle. The dots' x is
 * folded back at ±345, and the row stops where a dot comes near a bubble in the grid. setAngle
 * places the dots and calls IsCollidingOthers, which checks every occupied grid cell by squared
 * distance. firstShowNum caps how many dots setAngle touches, so useGuide and useGuideCancel
 * change it first and then redraw with the last stored angle.
 */
using UnityEngine;

public class CannonScript : MonoBehaviour {
	
	public UISprite[] points;
	/// <summary>
	/// Dots at or above this index are hidden by Start and useGuideCancel, and setAngle never
	/// reaches them.
	/// </summary>
	int firstShowNum = 6;
	float gridOffsetY = 320f;
	public BubbleGrid _grid;
	float posX;
	float posY;
	bool isUse;
	float curAngle;

	void Start(){
		for(int i=0;i<points.Length;i++){
			if(i>=firstShowNum){
				points[i].enabled = false;
			}
		}
	}
	public void useGuide(){
		firstShowNum = points.Length;
		isUse = true;
		setAngle(curAngle);
	}
	public void useGuideCancel(){
		firstShowNum = 6;
		
		for(int i=0;i<points.Length;i++){
			if(i>=firstShowNum){
				points[i].enabled = false;
			}
		}
		
		isUse = false;
		setAngle(curAngle);
	}
	void Update(){
	}

	public void isBattle(){
		gridOffsetY = 520f;
	}
	public void setPointImg(int num){
	
		// Any num outside 1 to 8 keeps this default sprite.
		string imgName = "line_bubble_1";
		switch(num){
		case 1:
			imgName = "line_bubble_1";
			break;
		case 2:
			imgName = "line_bubble_2";
			break;
		case 3:
			imgName = "line_bubble_3";
			break;
		case 4:
			imgName = "line_bubble_4";
			break;
		case 5:
			imgName = "line_bubble_5";
			break;
		case 6:
			imgName = "line_bubble_6";
			break;
		case 7:
			imgName = "line_bubble_7";
			break;
		case 8:
			imgName = "line_bubble_8";
			break;
		}
		for(int i=0;i<points.Length;i++){
			points[i].spriteName = imgName;
		}
	}
	public void setAngle(float angle){
		curAngle = angle;
		float angle_radian = (angle+90)*0.017452778f;
		float xmove = 0f;
		posX = 0;
		posY = 0;
		bool cannotMove = false;
		// Once one dot hits a bubble, every later dot up to firstShowNum is hidden instead of
		// placed.
		for(int i=0;i<firstShowNum;i++){
			if(cannotMove){
				points[i].enabled = false;
			}else{
			points[i].enabled = true;
			
			posX += 50f*Mathf.Cos(angle_radian);
			posY += 50f*Mathf.Sin(angle_radian);
			
			xmove = posX;
			// Mirrors a single wall bounce: posX 400 gives xmove 290.
			if(posX>345)
				xmove = 345 - (posX - 345);
			if(posX<-345)
				xmove = -345 - (posX + 345);
			points[i].transform.localPosition = new Vector3(xmove,posY,0);
			// Dots live in guide space; subtracting gridOffsetY shifts them into grid coordinates before
			// testing, so gridOffsetY must match the grid offset (520 in battle).
			if(IsCollidingOthers(new Vector3(xmove,posY-gridOffsetY),0.45f)){
				cannotMove = true;
			}
			
			}
		}
		
	}
	
	public bool IsCollidingOthers(Vector3 shooterPosition,float epsilon)
	{
		// Scans every cell and returns on the first occupied one close enough; empty cells come
		// back null and are skipped.
		for(int i=G.rows-1;i >= 0;i--)
		{
			for (int j=0;j<G.cols;j++)
			{
				Bubble other = _grid.Get(i,j);
				if(other != null)
				{
					Vector3 theirPosition = other.transform.localPosition;
					if(IsCloseEnough(shooterPosition,theirPosition,epsilon))
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	private bool IsCloseEnough(Vector3 pos1,Vector3 pos2,float collisionEpsilon)//충돌체크
	{
		float distx = pos1.x - pos2.x;
		float disty = pos1.y - pos2.y;
		float dist = distx*distx+disty*disty;
		// This squared threshold is compared with the squared distance, so no square root is
		// needed; with epsilon 0.45 a dot counts as touching within 0.9 times G.radius.
		float needed = 2*G.radius*collisionEpsilon*2*G.radius*collisionEpsilon;
		
		return dist <= needed;
	}

}
