/*
 * Places a spawned effect at the hit point of a ShootObject and schedules its removal after
 * lifeTime seconds. With a legacy particle emitter the effect is pushed slightly off the surface
 * and starts emitting. Without one, it turns to face the object named "Avatar" and gets a random
 * roll.
 */
using UnityEngine;

public class ParticleSpawn : MonoBehaviour {

	private Light _partLight;
	private Configuration _conf;
	/// <summary>
	/// Offset along the hit normal. For example, a normal of (0,1,0) lifts the effect 0.05 units
	/// above the impact point.
	/// </summary>
	private float distance = .05f;
	public float lifeTime;
	private AvatarScript _avatarScript;
	
	void Start () {
	}
	
	public void Spawn(ShootObject shootObj){
		transform.position = shootObj.hit.point;
		
		if(particleEmitter){
			Vector3 offsetFromImpact;
			Vector3 newParticlePosition;
			
			// Add a slight distance so we don't make blood pop through other surfaces
			offsetFromImpact = new Vector3(shootObj.hit.normal.x * distance, shootObj.hit.normal.y * distance, shootObj.hit.normal.z * distance);
			
			// Get the final position of the particle
			newParticlePosition = new Vector3(offsetFromImpact.x + transform.position.x, offsetFromImpact.y + transform.position.y,offsetFromImpact.z + transform.position.z);
		
			transform.position = newParticlePosition;
			particleEmitter.emit = true;
			
		}else{
			
			_avatarScript = GameObject.Find("Avatar").GetComponent<AvatarScript>();
			transform.LookAt(_avatarScript.gameObject.transform);
			// Next(359) gives a roll of 0 to 358 degrees around the local z axis.
			transform.Rotate(0,0,_avatarScript.rand.Next(359));	
						
		}
		
		// Both branches end here.
		Destroy(gameObject,lifeTime);
	}
}
