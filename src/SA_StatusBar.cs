/*
 * Shows status text on a title and a shadow TextMesh. The static text property searches the scene
 * on every access, returning empty or ignoring writes when there is no bar.
 */
using UnityEngine;

public class SA_StatusBar : MonoBehaviour
{
	public TextMesh title;
	public TextMesh shadow;



	public static string text{

		get{
			SA_StatusBar bar = FindObjectOfType<SA_StatusBar>();
			if(bar == null) return string.Empty;

			return bar.title.text;
		}

		set{
			SA_StatusBar bar = FindObjectOfType<SA_StatusBar>();
			if(bar == null) return;
			bar.SetText(value);
		}
	}



	public void SetText(string text) {
		title.text = text;
		shadow.text = text;
	}
}
