using UnityEngine;

public class Panel_loading : MonoBehaviour 
{
	void Awake()
	{
		transform.localPosition = new Vector3 (0, 0, 0);
	}

	// Use this for initialization
	void Start () 
	{
		// The loading screen stays for one second and then starts the menu.
		Invoke("remove",1);

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Hides the banner on every frame while loading, so an ad that shows up late is hidden
		// too.
		if (Vars.banner != null) {
			Vars.banner.Hide ();
		}
	}

	void remove()
	{
		GameObject.Find("MenuManager").SendMessage("init");
		// Destroying the panel removes it for good, so the loading screen never appears again in
		// this scene.
		Destroy(gameObject);
		
	}
}
