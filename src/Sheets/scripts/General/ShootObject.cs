/*
 * Carries one shot's data: its ray and raycast hit, damage, force, effect prefabs, sound and
 * score. Setting part marks a headshot when the collider's name contains "head", in any letter
 * case.
 */
using UnityEngine;

public class ShootObject : MonoBehaviour {

	public RaycastHit hit;//on trigger
	public Ray ray;
	public int damage;
	public float shootForce;
	
	private Collider _part;
	private bool _isHead;
	
	public GameObject particleType;
	public GameObject decalType;
	public AudioSource sndSource;
	
	public bool isHead{
		get{return _isHead;}
	}
	
	public Collider part{
		get{return _part;}
		set{
			_part = value;
			// Recomputed on every set; a null collider gives false.
			_isHead = checkIsHead ( value );
			if(_isHead){
				print("HEADSHOT!!!! "+Time.time);	
			}
		}
	}
	public int score;
	
	void Start () {}
	
	bool checkIsHead(Collider p){
		if(p && p.name.ToLower().Contains("head")){
			return true;
		}
		return false;
	}
}
