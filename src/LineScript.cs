/*
 * Treats ten or eleven child bubbleScript components as one row whose numbers can be saved to a
 * comma-separated string, loaded back, cleared to zero or randomised. Start must run before the
 * other methods, since they all use the references it caches. Each method checks again whether a
 * child named Sprite_11 exists before it touches the eleventh bubble, so rows without that child
 * still work.
 */
using UnityEngine;

public class LineScript : MonoBehaviour
{
    /// <summary>
    /// References to the bubbleScript on children Sprite_1 to Sprite_11; the eleventh stays null
    /// when that child is absent.
    /// </summary>
    private bubbleScript bubble1;
    private bubbleScript bubble2;
    private bubbleScript bubble3;
    private bubbleScript bubble4;
    private bubbleScript bubble5;
    private bubbleScript bubble6;
    private bubbleScript bubble7;
    private bubbleScript bubble8;
    private bubbleScript bubble9;
    private bubbleScript bubble10;
    private bubbleScript bubble11;

    void Start()
    {
        // Sprite_1 to Sprite_10 must exist, because GetComponent is called on each lookup result
        // without a check; only Sprite_11 is optional.
        this.bubble1 = this.transform.FindChild("Sprite_1").GetComponent<bubbleScript>();
        this.bubble2 = this.transform.FindChild("Sprite_2").GetComponent<bubbleScript>();
        this.bubble3 = this.transform.FindChild("Sprite_3").GetComponent<bubbleScript>();
        this.bubble4 = this.transform.FindChild("Sprite_4").GetComponent<bubbleScript>();
        this.bubble5 = this.transform.FindChild("Sprite_5").GetComponent<bubbleScript>();
        this.bubble6 = this.transform.FindChild("Sprite_6").GetComponent<bubbleScript>();
        this.bubble7 = this.transform.FindChild("Sprite_7").GetComponent<bubbleScript>();
        this.bubble8 = this.transform.FindChild("Sprite_8").GetComponent<bubbleScript>();
        this.bubble9 = this.transform.FindChild("Sprite_9").GetComponent<bubbleScript>();
        this.bubble10 = this.transform.FindChild("Sprite_10").GetComponent<bubbleScript>();
        if (this.transform.FindChild("Sprite_11")) this.bubble11 = this.transform.FindChild("Sprite_11").GetComponent<bubbleScript>();
    }

    void Update()
    {
    }

    /// <summary>
    /// Joins the bubble values with commas in child order, for example 3,1,4,1,5,2,6,5,3,5 for ten
    /// bubbles, with one more value appended when Sprite_11 exists.
    /// </summary>
    public string getData()
    {
        string data = string.Empty;
        data += this.bubble1.getNum();
        data += ",";
        data += this.bubble2.getNum();
        data += ",";
        data += this.bubble3.getNum();
        data += ",";
        data += this.bubble4.getNum();
        data += ",";
        data += this.bubble5.getNum();
        data += ",";
        data += this.bubble6.getNum();
        data += ",";
        data += this.bubble7.getNum();
        data += ",";
        data += this.bubble8.getNum();
        data += ",";
        data += this.bubble9.getNum();
        data += ",";
        data += this.bubble10.getNum();
        if (this.transform.FindChild("Sprite_11"))
        {
            data += "," + this.bubble11.getNum();
        }
        return data;
    }

    /// <summary>
    /// Reads the format getData writes. At least ten comma-separated integers are required, since
    /// fewer throw when indexed and a non-integer field makes int.Parse throw. An eleventh value is
    /// applied only when Sprite_11 exists, and any further fields are ignored.
    /// </summary>
    public void setData(string data)
    {
        // Splits on the first character of the literal, a comma; empty fields are kept, so 1,,2
        // gives an empty field that int.Parse rejects.
        string[] fields = data.Split(","[0]);
        Debug.Log("data 0: " + fields[0]);
        Debug.Log("data 1: " + fields[1]);
        Debug.Log("data 2: " + fields[2]);
        Debug.Log("data 3: " + fields[3]);
        Debug.Log("data 4: " + fields[4]);
        Debug.Log("data 5: " + fields[5]);
        this.bubble1.setNum(int.Parse(fields[0]));
        this.bubble2.setNum(int.Parse(fields[1]));
        this.bubble3.setNum(int.Parse(fields[2]));
        this.bubble4.setNum(int.Parse(fields[3]));
        this.bubble5.setNum(int.Parse(fields[4]));
        this.bubble6.setNum(int.Parse(fields[5]));
        this.bubble7.setNum(int.Parse(fields[6]));
        this.bubble8.setNum(int.Parse(fields[7]));
        this.bubble9.setNum(int.Parse(fields[8]));
        this.bubble10.setNum(int.Parse(fields[9]));
        if ((fields.Length > 10) && this.transform.FindChild("Sprite_11"))
        {
            this.bubble11.setNum(int.Parse(fields[10]));
        }
    }

    /// <summary>
    /// Sets every bubble to zero, including the eleventh when it is present.
    /// </summary>
    public void setClear()
    {
        this.bubble1.setNum(0);
        this.bubble2.setNum(0);
        this.bubble3.setNum(0);
        this.bubble4.setNum(0);
        this.bubble5.setNum(0);
        this.bubble6.setNum(0);
        this.bubble7.setNum(0);
        this.bubble8.setNum(0);
        this.bubble9.setNum(0);
        this.bubble10.setNum(0);
        if (this.transform.FindChild("Sprite_11"))
        {
            this.bubble11.setNum(0);
        }
    }

    /// <summary>
    /// Random.Range with integer bounds excludes the maximum, so each bubble gets a value from 1 to
    /// 8.
    /// </summary>
    public void setRandom()
    {
        this.bubble1.setNum(Random.Range(1, 9));
        this.bubble2.setNum(Random.Range(1, 9));
        this.bubble3.setNum(Random.Range(1, 9));
        this.bubble4.setNum(Random.Range(1, 9));
        this.bubble5.setNum(Random.Range(1, 9));
        this.bubble6.setNum(Random.Range(1, 9));
        this.bubble7.setNum(Random.Range(1, 9));
        this.bubble8.setNum(Random.Range(1, 9));
        this.bubble9.setNum(Random.Range(1, 9));
        this.bubble10.setNum(Random.Range(1, 9));
        if (this.transform.FindChild("Sprite_11"))
        {
            this.bubble11.setNum(Random.Range(1, 9));
        }
    }
}
