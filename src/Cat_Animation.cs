/*
 * Runs an idle cat on Invoke timers: the eye sprite is shown for 0.2 s every 5 to 9 s, sometimes
 * twice in a row, and the tail plays its frames and then rests. drowBubble and drowEnd turn the
 * Animator's "come" flag on and off.
 */
using UnityEngine;

// 고양이 에니메이션
public class Cat_Animation : MonoBehaviour {
	
	public SpriteRenderer eye;
	public SpriteRenderer tail;
	
	public SpriteRenderer arm;
	
	public Sprite[] tails;
	
	public Sprite[] arms;
	
	// Use this for initialization
	void Start () {
		
		openEye();
		Invoke("changeTail",Random.Range(2,5));
	}
	
	void openEye(){
		eye.enabled = false;
		Invoke("closeEye",Random.Range(5,10));
	}
	
	void openEyeMore(){
		eye.enabled = false;
		Invoke("closeEyeMore",0.2f);
	}

	void closeEye(){
		eye.enabled = true;
		int ran = Random.Range(0,2);
		if(ran==1){
			Invoke("openEyeMore",0.2f);
		}else{
			Invoke("openEye",0.2f);
		}
	}
	
	void closeEyeMore(){
		eye.enabled = true;
		Invoke("openEye",0.2f);
	}
	
	int tailImgNum;
	
	void changeTail(){
		tailImgNum ++;
		// tails needs at least 11 sprites: frames 1 to 10 play 0.1 s apart, then frame 0 holds for
		// 7 to 14 s before the next run.
		if(tailImgNum<11){
			tail.sprite = tails[tailImgNum];
			Invoke("changeTail",0.1f);
		}else{
			tail.sprite = tails[0];
			tailImgNum = 0;
			Invoke("changeTail",Random.Range(7,15));
		}
		
	}
	public Animator ani;
	void come(){
	}
	
	void comeEnd(){
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void drowBubble(){
		ani.SetBool("come",true);
	}
	
	void drowEnd(){
		ani.SetBool("come",false);
	}
}
