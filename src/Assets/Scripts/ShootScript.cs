using UnityEngine;
using System.Collections;

/// <summary>
/// Turns one trigger pull into raycasts. Weapon mode 0 (pistol) casts one ray and mode 5 (shotgun)
/// casts one per pellet.
/// </summary>
public class ShootScript : MonoBehaviour {
	
	MeshFilter unappliedMesh;
	
	
	private InputScript _inputScript;
	private Configuration _configuration;
	private AvatarScript _avatarScript;
	
	bool _shooting;
	bool _currentShootHasHit;
	
	System.Random rand;
	bool _stopShotgun = false;
	Object _currentParticleSpawner;
	ParticleSpawn _currentParticleSpawnerScript;
	LayerMask rayCastLayerMask;
	AudioSource _audioShootObject;
	
	bool _doNotApplyForce;
	
	public Vector3 _velocity;
	
	public Vector2[] _pellets;
	
	GameObject _currentScoreSpawner;
	
	void Start(){
		
		rand = new System.Random();
		
		_configuration = Configuration.instance;
		
		_inputScript = GetComponent<InputScript>();
		
		_avatarScript = _configuration.avatarScript;
		
		// Inicializa el script de Avatar en modo default.
		_avatarScript.switchWeaponMode();
		
		// 1 << 2 is 4, the Ignore Raycast layer. Inverting it below lets rays hit every layer but
		// that one.
		rayCastLayerMask = 1 << 2;
		rayCastLayerMask = ~rayCastLayerMask;
		resetPelletArray();
	}
	
	/// <summary>
	/// Pellet offsets are percent of the screen. In mode 5, rand.Next(1,5) gives 1..4 and
	/// rand.Next(-5,-1) gives -5..-2, so each pellet lands in its own quadrant around the centre
	/// one.
	/// </summary>
	void resetPelletArray(){
		
		if( _avatarScript.weaponMode == 5 ){
			_pellets = new Vector2[]{
				new Vector2(0,0),
				new Vector2(rand.Next(1,5),rand.Next(1,5)),
				new Vector2(rand.Next(-5,-1),rand.Next(1,5)),
				new Vector2(rand.Next(1,5),rand.Next(-5,-1)),
				new Vector2(rand.Next(-5,-1),rand.Next(-5,-1))
			};
		}else{
			_pellets = new Vector2[]{
				new Vector2(0,0),
				new Vector2(1,1),
				new Vector2(-1,1),
				new Vector2(1,-1),
				new Vector2(-1,-1)
			};
		}
	}
	
	void playShootSound(){
		if( _avatarScript.weaponMode == 0 ){
			audio.PlayOneShot(_configuration.sounds.snd_shoot01);
		}else{
			audio.PlayOneShot(_configuration.sounds.snd_sgshoot01);
		}
	}
	
	public void shoot(){
		
		// _shooting stays true for the recoil time: 0.05 s for the pistol, 0.5 s for the shotgun.
		if(!_shooting && !_avatarScript.isReloading){
			
			if(_avatarScript.weaponMode == 0){
				
				//Si se queda sin balas proceder a recargar.
				if(_avatarScript.currentBullets == 0){
					// An empty pistol only starts the reload. No ray is cast and no shot is
					// counted.
					_avatarScript.reload(true);
					return;
				}else{
					StartCoroutine("shootRecoil",0.05f);
					_avatarScript.substractPistolBullets(1);
				}
			}else{
				if(_avatarScript.currentSGBullets > 0){
					StartCoroutine("shootRecoil",0.5f);
					_avatarScript.substractSGBullets(1);
				}
			}
		
			//Si no está recargando seguir con el disparo.
			if(!_avatarScript.isReloading){
				_currentShootHasHit = false;
				playShootSound();
				
				print("status: "+_avatarScript.canShoot+" "+_avatarScript.isReloading+" "+Time.time);
				_currentShootHasHit = false;
				// Shotgun spread is drawn again on every shot.
				resetPelletArray();
				
				// Booleano para crear solo una vez la luz.
				bool lightShowed = false;
				
				if(_avatarScript.weaponMode == 0){
					checkRaycast(_pellets[0],ref lightShowed);
				}else{
					foreach(var pellet in _pellets){
						checkRaycast(pellet,ref lightShowed);
						
						// A power-up or hostage hit sets _stopShotgun, so the remaining pellets
						// are not cast. One shot can then take at most one pickup.
						if(_stopShotgun == true)
							break;
					}
				}
				
				// Cleared so the next shot starts with all pellets.
				_stopShotgun = false;
				
				// One entry per trigger pull, however many pellets hit.
				if(_currentShootHasHit){
					_avatarScript.addShoots(true);
				}else{
					_avatarScript.addShoots(false);
				}
				
				print("shoots: "+_avatarScript.shootsAmmount+"   shoot hits: "+_avatarScript.shootsHitAmmount+"   combo: "+_avatarScript.hitsCombo);
			}
			
			// Si la munición de la shotgun está en 0 pasar a pistola.
			if(_avatarScript.weaponMode == 5 && _avatarScript.currentSGBullets == 0){
				// When the shotgun runs dry, the player is back on the pistol with a full
				// magazine.
				_avatarScript.currentBullets = _configuration.avatar_maxBullets;
				_avatarScript.weaponMode = 0;
			}
			
			// Si la munición de la pistola está en 0 recargar.
			if(_avatarScript.weaponMode == 0 && _avatarScript.currentBullets == 0){
				_avatarScript.reload(true);
			}
		}
	}
	
	// Recibe por parámetro un pellet, crea su rayo correspondiente y chequea si hace daño a algo.
	void checkRaycast(Vector2 pellet,ref bool _lightShowed){
		
		// Dispara un rayo desde la cámara en el recticle.
		Vector3 screenBullet = Input.mousePosition;
		
		// Example: pellet (4,-2) on an 800x600 screen moves the ray 32 px right and 12 px down
		// from the cursor.
		screenBullet.x = screenBullet.x + percToPixel(pellet.x,Screen.width);
		screenBullet.y = screenBullet.y + percToPixel(pellet.y,Screen.height);
		
		Ray ray = Camera.main.ScreenPointToRay(screenBullet);
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(ray, out hit, float.PositiveInfinity,rayCastLayerMask)){
			
			// Guarda los datos del raycast.
			ShootObject shootObj = gameObject.AddComponent<ShootObject>();
			shootObj.ray = ray;
			shootObj.hit = hit;
			shootObj.damage = 100;
			
			if(hit.collider){
				shootObj.part = hit.collider;
			}
			
			
			if(_avatarScript.weaponMode == 0){
				shootObj.shootForce = _configuration.pistol_force;
			}else if(_avatarScript.weaponMode == 5){
				shootObj.shootForce = _configuration.shotgun_force;
			}
			
			
			// Establece el prefab de particles por default:
			shootObj.particleType = _configuration.prefabs.partEmiterPrefab;
			
			// Llama a el audiosource del rigidebody en caso de ser un powerup
			if(shootObj.hit.collider.tag == "ShootGun" || shootObj.hit.collider.tag == "MedicKit" || shootObj.hit.collider.tag == "ShreiffStar"){
				// These three tags expect the hit collider to have a rigidbody with an
				// AudioSource. The sound below plays from it.
				shootObj.sndSource = shootObj.hit.rigidbody.gameObject.GetComponent<AudioSource>();
			}
			
			if(shootObj.hit.collider.tag == "ShootGun"){
				_currentShootHasHit = true;
				_avatarScript.switchToShootGun();
				shootObj.sndSource.clip = _configuration.sounds.snd_powerUpShootgun;
				shootObj.sndSource.Play();
				dissapearPowerUp(shootObj.hit.rigidbody.gameObject.transform);
				// Destruction waits for the clip length so the pickup sound finishes. The mesh and
				// collider go at once through dissapearPowerUp.
				Destroy(shootObj.hit.rigidbody.gameObject,shootObj.sndSource.clip.length);
				_stopShotgun = true;
				// The ShootObject is removed before every early return so the components do not
				// pile up on this object.
				Destroy(shootObj);
				return;
			}else if(shootObj.hit.collider.tag == "MedicKit"){
				_currentShootHasHit = true;
				dissapearPowerUp(shootObj.hit.rigidbody.gameObject.transform);
				print("le dio al kit");
				_avatarScript.addLife();
				shootObj.sndSource.clip = _configuration.sounds.snd_powerUpMedicKit;
				shootObj.sndSource.Play();
				Destroy(shootObj.hit.rigidbody.gameObject,shootObj.sndSource.clip.length);
				_stopShotgun = true;
				Destroy(shootObj);
				return;
			}else if(shootObj.hit.collider.tag == "ShreiffStar"){
				print("le dio a la estrella");
				_currentShootHasHit = true;
				shootObj.score = _configuration.points_star;
				shootObj.sndSource.clip = _configuration.sounds.snd_powerUpSheriffStar;
				shootObj.sndSource.Play();
				dissapearPowerUp(shootObj.hit.rigidbody.gameObject.transform);
				Destroy(shootObj.hit.rigidbody.gameObject,shootObj.sndSource.clip.length);
				_avatarScript.addStarScore();
				spawnScore(shootObj);
				_stopShotgun = true;
				Destroy(shootObj);
				return;
			}else if(shootObj.hit.collider.tag == "Hostage"){
				print("DALE QUE ES EL HOSTAGEEE!"+Time.time);
				// A hostage gets its message on the collider's object, not the rigidbody's. It
				// gets no particles, light or decal.
				shootObj.hit.collider.gameObject.SendMessage("OnBulletHit",shootObj,SendMessageOptions.DontRequireReceiver);
				print("hostage: "+shootObj.hit.collider.gameObject.name+Time.time);
				
				shootObj.decalType = null;
				_stopShotgun = true;
				Destroy(shootObj);
				return;
			}
			
			// Establece el prefab de particles y el boquete según el material.
			if( shootObj.hit.collider.tag == "Blood" ){
				shootObj.particleType = _configuration.prefabs.bloodEmiterPrefab;
				shootObj.decalType = null;
			}else if( shootObj.hit.collider.tag == "Wood" ){
				shootObj.particleType = _configuration.prefabs.woodEmiterPrefab;
				shootObj.decalType = _configuration.prefabs.bulletHolePrefab;
			}else{
				shootObj.particleType = _configuration.prefabs.partEmiterPrefab;
				shootObj.decalType = _configuration.prefabs.bulletHolePrefab;
			}
			
			// Resetea _doNotApplyForce.
			_doNotApplyForce = false;
			
			// Checa si existe el rigidbody que golpeó y lo afecta.
			if( existsAndActive(hit.rigidbody) || existsAndActive(hit.collider) ){
					
				// Checa si el rigidbody es un NPC para chequear saber hitboxing y generarle daño.
				if( shootObj.hit.rigidbody && shootObj.hit.rigidbody.gameObject.GetComponent<npcScript>() ){
					
					_currentShootHasHit = true;
					
					// Si es la pistola, no aplica fuerza al NPC (porque no hace sentido decirle "mira, que cuerpo tan robusto", al contrario, el character se mueve).
					if(	shootObj.hit.rigidbody.gameObject.GetComponent<npcScript>().isAlive() && _avatarScript.weaponMode == 0){
						_doNotApplyForce = true;
					}
					
					// Le aplica daño al NPC.
					if(shootObj.hit.rigidbody){
						shootObj.hit.rigidbody.gameObject.SendMessage("OnBulletHit",shootObj,SendMessageOptions.DontRequireReceiver);
					}else if(shootObj.hit.collider){
						shootObj.hit.collider.gameObject.SendMessage("OnBulletHit",shootObj,SendMessageOptions.DontRequireReceiver);
					}
					
				}else if( shootObj.hit.rigidbody && shootObj.hit.rigidbody.gameObject.GetComponent<npcRagDollScript>() ){
					
					_currentShootHasHit = true;
					
					shootObj.hit.rigidbody.gameObject.SendMessage("OnBulletHit",shootObj,SendMessageOptions.DontRequireReceiver);
					// A ragdoll part also tells its ancestors through imHit.
					shootObj.hit.rigidbody.gameObject.SendMessageUpwards("imHit",SendMessageOptions.DontRequireReceiver);
				}
				
				// Aplica la fuerza correspondiente a cada bala sobre el rigidbody que le pego.
				if(!_doNotApplyForce){
					shootForceGenerator(shootObj);
				}
			}
			
			// Si no ha generado la luz generarla (sólo la primera vez).
			if(_lightShowed == false){
				// The flash appears once per trigger pull, at the first pellet that hits.
				showLight(hit);
				_lightShowed = true;
			}
			
			// Ejecutar función con la generación de particles multiusos.
			spawnParticles(shootObj);
			
			// Dibuja el hoyo en el sitio que le pegó.
			if(	_configuration.shouldDisplayDecals && (hit.distance < _configuration.bulletHoleDrawDistance)){
				// Decals appear only when turned on and only when the hit is closer than
				// bulletHoleDrawDistance.
				holeOnWall(shootObj);
			}
			
			// Remueve el componente de control ShootObject.
			Destroy(shootObj);
		}
	}
	
	IEnumerator shootRecoil(float time){
		
		_shooting = true;
		yield return new WaitForSeconds(time);
		_shooting = false;
	}

	/// <summary>
	/// Strips the renderer and collider from the whole hierarchy, recursively. The GameObject
	/// itself is destroyed by the caller once its sound ends.
	/// </summary>
	void dissapearPowerUp(Transform src){
		
		MeshRenderer selfGraphic = src.GetComponent<MeshRenderer>();
		Collider selfCollider = src.GetComponent<Collider>();

		if(selfGraphic){
			Destroy(selfGraphic);
		}
		
		if(selfCollider){
			Destroy(selfCollider);
		}
		
		// Recorre los hijos del objeto para desaparecerlos.
		foreach(Transform childrenSrc in src){
			dissapearPowerUp(childrenSrc);
		}
	}
	
	// Función para convertir un porcentaje de la pantalla en pixeles.
	float percToPixel(float num, float max){
		// Example: percToPixel(50, 800) is 400.
		return (num / 100F * max);
	}
	
	// Función para generar distintos particles dependiendo del material.
	void spawnParticles(ShootObject shootObj){
		_currentParticleSpawner = Instantiate(shootObj.particleType, shootObj.hit.point, shootObj.hit.transform.rotation);
		if(_configuration.prefabs.partEmiterPrefab){
			_currentParticleSpawnerScript = ((GameObject)_currentParticleSpawner).GetComponent<ParticleSpawn>();
			_currentParticleSpawnerScript.Spawn(shootObj);
		}
	}
	
	/// <summary>
	/// Inicia la luz efímera de la bala.
	/// </summary>
	void showLight(RaycastHit hit){
		
		if(_configuration.prefabs.shootLightPrefab){
			// The flash sits 1 unit out from the surface along the normal and lasts 0.03 s.
			Object clone = Instantiate(_configuration.prefabs.shootLightPrefab, hit.point + hit.normal * 1F, hit.transform.rotation);				
			Destroy(clone,0.03f);
		}
	}
	
	// Función que regresa si existe y está activo.
	bool existsAndActive(Rigidbody obj){
		// Uses the legacy GameObject.active flag. A missing or inactive object counts as not hit.
		if((obj) && (obj.gameObject) && (obj.gameObject.active))
			return true;
		else
			return false;
	}
	
	bool existsAndActive(Collider obj){
		if((obj) && (obj.gameObject) && (obj.gameObject.active))
			return true;
		else
			return false;
	}
	
	// Función encargada de generar la fuerza de empuje de las balas que le pegan a los Rigidbody.
	void shootForceGenerator(ShootObject shootObj){
			
		// Empuja si el rigidbody no es rompible.
		if( shootObj.hit.rigidbody && shootObj.hit.rigidbody.tag != "Breakable" ){
			
			// Checa si rigidbody no está en modo kinematic para desactivárselo si lo está.
			if(shootObj.hit.rigidbody.isKinematic){
				// Kinematic bodies ignore AddForce, so kinematic is switched off before the
				// impulse.
				shootObj.hit.rigidbody.isKinematic = false;
			}
			// Aplica la fuerza.
			shootObj.hit.rigidbody.AddForceAtPosition(shootObj.ray.direction * shootObj.shootForce,shootObj.hit.point,ForceMode.Impulse);
			
		// Función para romper el RB.
		}else if( shootObj.hit.rigidbody && shootObj.hit.rigidbody.tag == "Breakable" ){
			
			// Lanza la función para romper la entidad.
			shootObj.hit.rigidbody.SendMessage("BreakMe",shootObj,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Genera un boquete en la pared con base en el prefab espeficiado para ello.
	/// </summary>
	/// <param name='shootObj'>
	/// Datos del disparo.
	/// </param>
	void holeOnWall(ShootObject shootObj){
			
		// Checa si se ha determinado que el meterial pueda tener un boquete y genera el boquete.
		if(shootObj.decalType){		
			// Obtener el rotation del normal & ejecutar un object del material de la pared cerquita de la ubicación del hit
			Quaternion hitAngle = Quaternion.FromToRotation(Vector3.forward,shootObj.hit.normal);
			
			// Hacer parent de los objetos de los huecos al peloton (rigidbody) que golpearon para que se muevan congruentemente.
			GameObject gO = (GameObject) Instantiate(shootObj.decalType, shootObj.hit.point, hitAngle);
			
			// Hacer parent para que estén en el rigidbody del NPC.
			if(shootObj.hit.rigidbody){
				// The decal is parented to the struck body so it moves with it, or to the collider
				// when there is no rigidbody.
				gO.transform.parent = shootObj.hit.rigidbody.transform;
				
			}else{
				gO.transform.parent = shootObj.hit.collider.transform;
			}
			
			// Rotar el hueco para variabilidad de huecos.
			gO.transform.Rotate(0.0F, 0.0F, rand.Next(0, 360));
			
			// The decal is removed after bulletHoleDestroyTime.
			Destroy(gO,_configuration.bulletHoleDestroyTime);
		}
	}

	void spawnScore(ShootObject shootObj){	
		
		// Se checa que exista algo en que poner la puntuación en la escena.
		if(_configuration.prefabs.scoreSpawn){
			// Crea la puntuación donde le dieron en la escena.
			_currentScoreSpawner = (GameObject)Instantiate(_configuration.prefabs.scoreSpawn, shootObj.hit.point, new Quaternion(0,180,0,0));
			
			// Carga la puntuación en el scoreSpawn con el valor correspondeinte.
			_currentScoreSpawner.transform.localScale = new Vector3(_currentScoreSpawner.transform.localScale.x * -1, _currentScoreSpawner.transform.localScale.y, _currentScoreSpawner.transform.localScale.z);
			// The text is the configured star points, not the running score.
			_currentScoreSpawner.GetComponent<TextMesh>().text = shootObj.score.ToString();
			
			// Destruye la puntuación para evitar acumulamiento.
			Destroy(_currentScoreSpawner,1);
			// Hace que siempre mire a el avatar.
			_currentScoreSpawner.transform.LookAt(_avatarScript.gameObject.transform);
		}
	}
}
