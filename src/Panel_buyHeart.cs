/*
 * Heart shop panel: every frame it shows the heart count, a fill bar and a refill countdown taken
 * from Vars.UI. fillSuccess swaps the shop content for a success panel, and defaultSet restores
 * the shop 0.3 s later through reset.
 */
using UnityEngine;

public class Panel_buyHeart : MonoBehaviour {
	
	public UILabel haveHeart;
	public UILabel time;
	public UISprite bar;
	
	public GameObject maxPlus;
	public GameObject heartFill;
	
	public UILabel title;
	public GameObject obj;
	public GameObject fillSuccessPanel;
	
	public UILabel[] labels;
	
	void setString()
	{
		
	
		if(Vars.andoidManager != null)
		{
			Vars.andoidManager.changeFont(labels);
		}
		
		
		labels[0].text = Ranguage.rang["heartshop"];
		labels[1].text = Ranguage.rang["refill"];
		labels[2].text = Ranguage.rang["max"];
		labels[3].text = Ranguage.rang["refillsuccess"];
	}
	
	
	// Use this for initialization
	void Start () {
	
		setString();
		
		fillSuccessPanel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		haveHeart.text = ""+Vars.myHeart+"/"+Vars.maxHeart;
		
		// Example: 3 of 5 hearts fills 3/5 = 0.6 of the bar.
		bar.fillAmount = (float)Vars.myHeart / (float)Vars.maxHeart;
		
		//time
		if(Vars.myHeart < Vars.maxHeart)
		{
			time.text = "+1 in "+Vars.UI.Convert_TimeText();
		}
		else
		{
			time.text = "MAX";
		}
		
		// At a maximum of 10 hearts, the option to raise the maximum is hidden and the refill
		// entry moves to y = -214.
		if(Vars.maxHeart == 10)
		{
			maxPlus.SetActive(false);
			
			heartFill.transform.localPosition = new Vector3(0,-214,0);
		}
	}
	
	void init()
	{
		
		// The refill option is hidden while hearts are full; reset shows it again.
		if(Vars.myHeart >= Vars.maxHeart)
		{
			heartFill.SetActive(false);
		}			
	}
	
	void defaultSet()
	{
		
		Invoke("reset",0.3f);
		
	}
	
	void reset()
	{
		obj.SetActive(true);
		labels[0].text = Ranguage.rang["heartshop"];
		fillSuccessPanel.SetActive(false);
		heartFill.SetActive(true);
	}
	
	void fillSuccess()
	{
		obj.SetActive(false);
		labels[0].text = Ranguage.rang["refillsuccess"];
		fillSuccessPanel.SetActive(true);
	}
}
