using UnityEngine;


// 리뷰에서 파티클 기포
public class Particle : MonoBehaviour {
	
	public GameObject prefab;
	
	int x;
	
	float t = 0.7f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The first bubble appears after 0.7 s and the next ones every 0.3 s.
		t -= Time.deltaTime;
		if(t<0){
			t = 0.3f;
			makeBubble();
		}
	}
	
	void makeBubble(){
		GameObject bubble = NGUITools.AddChild(gameObject, prefab);
		bubble.transform.localPosition = new Vector3(x-350,-210,0);
		// x steps 50–349 and wraps past 760, so spawn x stays within -350..410 at a fixed height.
		x += Random.Range(50,350);
		if(x>760) x -= 760;
	}
}
