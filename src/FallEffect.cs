using UnityEngine;

/// <summary>
/// Throws a bubble off the board: it leaves at initialAngle degrees (0 right, 90 up) with
/// initialVelocity, falls under gravity and destroys itself once below the screen. Speeds are in
/// NGUI world units (the 1280-high UI is 2 units high, 640 UI units to one), per second.
/// </summary>
public class FallEffect : MonoBehaviour {
	
	public float gravity;
	public float initialAngle;
	public float initialVelocity;
	
	const float unitsPerWorldUnit = 640f;
	
	Vector3 _velocity;
	
	void Start () {
		_velocity = new Vector3(Mathf.Cos(initialAngle * Mathf.Deg2Rad), Mathf.Sin(initialAngle * Mathf.Deg2Rad), 0) * initialVelocity;
	}
	
	void Update () {
		_velocity.y -= gravity * Time.deltaTime;
		transform.localPosition += _velocity * unitsPerWorldUnit * Time.deltaTime;
		
		// Below the bottom edge of the 1280-high UI by one bubble.
		if(transform.localPosition.y < -unitsPerWorldUnit - 2 * G.radius)
		{
			Destroy(gameObject);
		}
	}
}
