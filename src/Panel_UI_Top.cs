/*
 * Draws the in-level score and a progress bar with three star markers from the shared Vars score.
 * setStarPoint reads the three score thresholds from a JSON array and places each marker along the
 * bar in proportion to the third threshold. Each frame, Update fills the bar and lights each
 * marker whose threshold has been reached, recording the highest one in Vars.starComplete. In
 * dungeon mode, key sprites replace stars.
 */
using UnityEngine;
using LitJson;

public class Panel_UI_Top : MonoBehaviour {

    public UILabel scoerLabel;
    
    public UILabel skullLabel;

    public UISprite star_1;
    public UISprite star_2;
    public UISprite star_3;

    /// <summary>
    /// Score thresholds for the three markers; setStarPoint is the only place that sets them.
    /// </summary>
    int star_1_Point;
    int star_2_Point;
    int star_3_Point;

    public UISprite star_fill;

    /// <summary>
    /// The bar runs from local x -180 over 150 units, so the third marker sits at -30.
    /// </summary>
    float barLength = 150;
    float startPoint = -180;

    void Start()
    {
        star_fill.fillAmount = 0;

        if (Vars.dungeon)
        {
            star_1.spriteName = "golekey_big_2";
            star_2.spriteName = "golekey_big_2";
            star_3.spriteName = "golekey_big_2";
        }
    }
	

	void Update () {
        scoerLabel.text = "" + Vars.score;
       
        // The bar fill is the score as a fraction of the third threshold, clamped to 1.
        star_fill.fillAmount = (float)Vars.score / star_3_Point;
        if (star_fill.fillAmount > 1)
            star_fill.fillAmount = 1;
        // Checks run in ascending order, so starComplete ends at the highest threshold reached. A
        // lit sprite is never switched back here.
        if(Vars.score >= star_1_Point){
            star_1.spriteName = "star_fill";
            if (Vars.dungeon)
            {
                star_1.spriteName = "golekey_big_1";
            }
            Vars.starComplete = 1;
        }
        if(Vars.score >= star_2_Point){
            star_2.spriteName = "star_fill";
            if (Vars.dungeon)
            {
                star_2.spriteName = "golekey_big_1";
            }
            Vars.starComplete = 2;
        }
        if(Vars.score >= star_3_Point){
            star_3.spriteName = "star_fill";
            if (Vars.dungeon)
            {
                star_3.spriteName = "golekey_big_1";
            }
            Vars.starComplete = 3;
        }
	}

    void setStarPoint()
    {
        // Example: thresholds [1000,2000,4000] place the markers at -180+150×0.25=-142.5, -105 and
        // -30.
        JsonData jd = JsonMapper.ToObject(Vars.starPoint);
        star_1_Point = int.Parse(jd[0].ToString());
        star_2_Point = int.Parse(jd[1].ToString());
        star_3_Point = int.Parse(jd[2].ToString());

        float tx = startPoint + barLength * ((float)star_1_Point / star_3_Point);
        star_1.transform.localPosition = new Vector3(tx, star_1.transform.localPosition.y, 0);
        tx = startPoint + barLength * ((float)star_2_Point / star_3_Point);
        star_2.transform.localPosition = new Vector3(tx, star_2.transform.localPosition.y, 0);
        tx = startPoint + barLength * ((float)star_3_Point / star_3_Point);
        star_3.transform.localPosition = new Vector3(tx, star_3.transform.localPosition.y, 0);
    }


}
