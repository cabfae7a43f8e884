/*
 * Four-page help viewer: curNum, counted from 1, selects the one visible page in helpPage and the
 * n/4 counter. Next is hidden on page 4 and previous on page 1, so curNum stays between 1 and 4.
 */
using UnityEngine;

public class Panel_help : MonoBehaviour {
	
	int curNum = 1;
	
	public GameObject nextBtn;
	public GameObject prevBtn;
	public UILabel[] labels;
	public GameObject[] helpPage;
	
	void setString()
	{
		
		Vars.andoidManager.changeFont(labels);
		
		
		labels[0].text = Ranguage.rang["help_1"];
		labels[1].text = Ranguage.rang["help_2"];
		labels[2].text = Ranguage.rang["help_3"];
		labels[3].text = curNum+"/4";
		
		

	}
	
	void Start () {
	
		setString();
		
		
		prevBtn.SetActive(false);
		viewAndHide(curNum);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Hides every page, then shows helpPage[curNum-1], so helpPage needs at least four entries.
	/// </summary>
	void viewAndHide(int page)
	{
		for(int i=0;i<helpPage.Length;i++)
		{
			helpPage[i].SetActive(false);
		}
		
		helpPage[curNum-1].SetActive(true);
	}
	
	void helpNext()
	{
		curNum ++;
		
		if(curNum == 4)
		{
			nextBtn.SetActive(false);
		}
		
		viewAndHide(curNum);
		labels[3].text = curNum+"/4";
		
		prevBtn.SetActive(true);
		
	}
	
	
	
	void helpPrev()
	{
		curNum --;
		
		if(curNum == 1)
		{
			prevBtn.SetActive(false);
		}
		
		viewAndHide(curNum);
		labels[3].text = curNum+"/4";
		nextBtn.SetActive(true);
	}

}
