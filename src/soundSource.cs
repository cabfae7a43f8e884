/*
 * Keeps one persistent object that holds the sound clips assigned in the Unity inspector and hands
 * them out by name. Awake makes the first instance the survivor: it renames itself, stays alive
 * across scene loads and stores itself in Vars.snd, while later copies destroy themselves.
 */
using UnityEngine;

public class soundSource : MonoBehaviour 
{
	
	public AudioClip snd_shoot;
	public AudioClip snd_collision;
	public AudioClip snd_rebound;
	public AudioClip snd_chain;
	public AudioClip snd_unchain;
	public AudioClip snd_star_1;
	public AudioClip snd_star_2;
	public AudioClip snd_star_3;
	public AudioClip snd_fire;
	public AudioClip snd_rainbow;
	public AudioClip snd_thunder;
	public AudioClip snd_change;
	public AudioClip snd_btn;
	public AudioClip snd_win;
	public AudioClip snd_lose;
	public AudioClip snd_Clear;
	public AudioClip snd_Failed;
	public AudioClip snd_page;
	public AudioClip snd_cat;
	public AudioClip snd_danger;
	public AudioClip snd_pong;
	public AudioClip snd_slot;
	public AudioClip snd_ice;
	public AudioClip snd_bug;
	public AudioClip snd_timeLeft;
	public AudioClip bgm_main;
	public AudioClip bgm_play;
	public AudioClip snd_box;
	public AudioClip snd_boom;


    /// <summary>
    /// GameObject.Find sees the renamed survivor once the first Awake has run, so any later
    /// instance, such as one in a reloaded scene, removes itself. The return is needed because
    /// Destroy waits until the end of the frame; without it, the copy would rename itself and
    /// overwrite Vars.snd with a component that is about to vanish.
    /// </summary>
    void Awake()
		{
			if( GameObject.Find("soundSourceManager") ){
				Destroy(this.gameObject);
				return;
			}
		    this.gameObject.name = "soundSourceManager";
			DontDestroyOnLoad(this.gameObject);

            Vars.snd = this.GetComponent<soundSource>();
		}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Looks up a clip by its field name, with case-sensitive exact matching. An unknown name, null
	/// or an empty string returns snd_shoot.
	/// </summary>
	public AudioClip getSnd(string name){
		 // Every if is checked with no early exit, and since the names differ, at most one
		 // matches. Keys must match field names letter for letter, including the capitals in
		 // snd_Clear and snd_Failed. A matched field left unassigned in the inspector returns
		 // null, not snd_shoot.
		 AudioClip snd = snd_shoot;
		
		if(name == "snd_shoot"){
			snd = snd_shoot;
		}

		if(name == "snd_collision"){
			snd = snd_collision;
		}
		
		if(name == "snd_rebound"){
			snd = snd_rebound;
		}
		if(name == "snd_chain"){
			snd = snd_chain;
		}
		if(name == "snd_unchain"){
			snd = snd_unchain;
		}
		
		if(name == "snd_star_1"){
			snd = snd_star_1;
		}
		if(name == "snd_star_2"){
			snd = snd_star_2;
		}
		if(name == "snd_star_3"){
			snd = snd_star_3;
		}
		
		if(name == "snd_fire"){
			snd = snd_fire;
		}
		
		if(name == "snd_rainbow"){
			snd = snd_rainbow;
		}
		
		if(name == "snd_thunder"){
			snd = snd_thunder;
		}
		
		if(name == "snd_change"){
			snd = snd_change;
		}
		
		if(name == "snd_btn"){
			snd = snd_btn;
		}
		
		if(name == "snd_win"){
			snd = snd_win;
		}
	
		if(name == "snd_lose"){
			snd = snd_lose;
		}
	
		if(name == "snd_Clear"){
			snd = snd_Clear;
		}
		
		if(name == "snd_Failed"){
			snd = snd_Failed;
		}
		
		if(name == "snd_page"){
			snd = snd_page;
		}
		
		if(name == "snd_cat"){
			snd = snd_cat;
		}
		
		if(name == "snd_danger"){
			snd = snd_danger;
		}
		
		if(name == "snd_pong"){
			snd = snd_pong;
		}
		
		if(name == "snd_slot"){
			snd = snd_slot;
		}
		
		if(name == "snd_bug"){
			snd = snd_bug;
		}
		
		if(name == "snd_timeLeft"){
			snd = snd_timeLeft;
		}
		
		if(name == "snd_ice"){
			snd = snd_ice;
		}
		
		if(name == "bgm_main"){
			snd = bgm_main;
		}
		
		if(name == "bgm_play"){
			snd = bgm_play;
		}
		
		if(name == "snd_box"){
			snd = snd_box;
		}

        if (name == "snd_boom")
        {
            snd = snd_boom;
        }

		return snd;
	}
}
