/*
 * Fills a scrolling grid with one prefab per score passed to addFriend, setting each icon through
 * FriendIcon and each name from the player lookup. The panel hides at x 5000; init brings it to
 * the origin, clears old rows and resets the scroll spring, while close sends it back and notifies
 * MenuManager.
 */
using UnityEngine;

public class Panel_players : MonoBehaviour 
{
	public UIGrid grid;
	public GameObject prefab;
	public GameObject exitBtn;

	public UILabel stage;
	public SpringPanel spring;

	int friendCount = 0;

	void Awake()
	{
		checkSize();

	}



	void checkSize()
	{


	
	}

	void Start () 
	{
		exitBtn.transform.localPosition = new Vector3(exitBtn.transform.localPosition.x*Vars.screenWid,exitBtn.transform.localPosition.y,0);
		transform.localPosition = new Vector3(5000,0,0);
	}

	void Update () 
	{


	}

	void addFriend(GPScore score)
	{
		friendCount++;

		// The one stage label shows the level after the score, so score 12 gives LEVEL 13, but a
		// score equal to Vars.totalStage shows that level itself; each call overwrites it, so the
		// last friend added decides the text.
		stage.text = "LEVEL "+(score.score+1);
		if(score.score==Vars.totalStage)
		{
			stage.text = "LEVEL "+score.score;
		}


		GooglePlayerTemplate current = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(score.playerId);


		GameObject player = (GameObject)Instantiate(prefab, grid.transform.localPosition , Quaternion.identity);
		player.transform.parent = grid.transform;
		player.transform.localScale = new Vector3(1,1,1);





		grid.repositionNow = true;



		
		GooglePlayerTemplate playerData = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(score.playerId);
		player.GetComponent<FriendIcon>().setPlayer(playerData,score.playerId,score.score);
		
		player.transform.FindChild("name").GetComponent<UILabel>().trueTypeFont = Vars.andoidManager.checkCharTexture(current.name);
		player.transform.FindChild("name").GetComponent<UILabel>().text = current.name;
		

	}


	void addFriendTest()
	{
		friendCount++;
		
		
		GameObject player = (GameObject)Instantiate(prefab, grid.transform.localPosition , Quaternion.identity);
		player.transform.parent = grid.transform;
		player.transform.localScale = new Vector3(1,1,1);

		grid.repositionNow = true;
	}

	void init()
	{
		friendCount = 0;

		transform.localPosition = new Vector3(0,0,0);



		// Destroy takes effect at the end of the frame, so old rows are still children while init
		// runs.
		foreach(Transform child in grid.transform)
		{
			Destroy(child.gameObject);
		}
		
		spring.target.x =0;
		spring.target.y = -387;
		spring.enabled = true;
	}


	void close()
	{

		if(Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		}
		transform.localPosition = new Vector3(5000,0,0);
		GameObject.Find("MenuManager").SendMessage("closeBigIcon");
	}



}
