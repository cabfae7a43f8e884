/*
 * Moves an object along a simple arc for a random 1 to 1.6 s. It then plays a chain sound when
 * sound is on, sends "getScore" with itself to the Controller object and destroys itself.
 */
using UnityEngine;

public class LastBubbleEffect : MonoBehaviour {
	public float initialAngle;
	public float gravity = 5f;
	public float initialVelocity = 10f;
	public float lowerLimit;
	
	private Transform _trans;
	private Vector2 _velocity;
	private Vector2 _gravity;
	
	bool stop;
	
	void Start () 
	{
		_trans = transform;
		
		_velocity = new Vector2 (initialVelocity * Mathf.Cos(initialAngle * Mathf.Deg2Rad), 2.5f);
		_gravity = new Vector2 (0, -gravity);
		// lowerLimit is overwritten here and used as the remaining lifetime in seconds, counted
		// down in Update.
		lowerLimit = Random.Range(50f,80f)/50f;
	}
	
	void Update () 
	{
		if(stop) return;
		
		lowerLimit -= Time.deltaTime;
		_trans.MoveBy (_velocity * Time.deltaTime + 0.5f * _gravity * Time.deltaTime * Time.deltaTime);
		_velocity += _gravity * Time.deltaTime;
		
		if(lowerLimit <= 0){
			stop = true;
			delete();
		}
	}
	
	void delete(){
		if(Vars.sound==1) Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_chain"));
		GameObject controller = GameObject.Find("Controller");
		controller.SendMessage("getScore",this.gameObject,SendMessageOptions.DontRequireReceiver);
		Destroy(this.gameObject);
	}
	
	void OnCollisionEnter(){
	}
	
	
}
