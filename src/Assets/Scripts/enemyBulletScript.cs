using UnityEngine;

public class enemyBulletScript : MonoBehaviour {
	
	
	public float vel = 5;    //Velocidad en "movimientos por segundo" de la bala.
	
	private Vector3 direction = Vector3.zero;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Direction is taken from the first frame's facing; later rotation does not steer the
		// bullet.
		if (direction == Vector3.zero)
			direction = gameObject.transform.TransformDirection (Vector3.forward);
		transform.localPosition += direction * (vel * Time.deltaTime);
	}
}
