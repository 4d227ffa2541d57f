/*
 * Makes a hostage penalize the player when shot. A hit takes points_hostage from the global score,
 * shows a negative score popup at the hit point, damages the avatar by 1, and then makes the
 * hostage ignore hits for two seconds.
 */
using UnityEngine;
using System.Collections;

public class hostageScript : MonoBehaviour {

    GameObject _currentScoreSpawner;
    Configuration _config;
    AvatarScript _avatar;
    public bool invulnerable;
	// Use this for initialization
	void Start () {
        _config = Configuration.instance;
	}
	
	/// <summary>
	/// _avatar must be set before spawnScore, which turns the popup toward it. The invulnerable
	/// flag blocks repeat penalties before the colliders are switched off.
	/// </summary>
	public void OnBulletHit(ShootObject shootObj) {
        if(!invulnerable){
            print("scorePenalty !!!!"+Time.time);
            _config.scoreGlobal.restaScore(_config.points_hostage);
            _avatar = _config.avatarScript;
            shootObj.score = -_config.points_hostage;
            StartCoroutine("invulnerability", 2f);
            spawnScore(shootObj);
            _config.avatarScript.recieveHit(1);
        }
    }
    void spawnScore(ShootObject shootObj) {
        if (_config.prefabs.scoreSpawn) {
            _currentScoreSpawner = (GameObject)Instantiate(_config.prefabs.scoreSpawn, shootObj.hit.point, new Quaternion(0, 180, 0, 0));
            _currentScoreSpawner.transform.localScale = new Vector3(_currentScoreSpawner.transform.localScale.x * -1, _currentScoreSpawner.transform.localScale.y, _currentScoreSpawner.transform.localScale.z);
            _currentScoreSpawner.GetComponent<TextMesh>().text = shootObj.score.ToString();
            // Because Destroy is delayed by 1 second, the LookAt below still acts on the popup.
            Destroy(_currentScoreSpawner, 1);
            _currentScoreSpawner.transform.LookAt(_avatar.gameObject.transform);
        }
    }

    public IEnumerator invulnerability(float time) {
        invulnerable = true;
        npcScript.deactivateColliderRecursive(this.gameObject.transform);
        yield return new WaitForSeconds(time);
        invulnerable = false;
        npcScript.activateColliderRecursive(this.gameObject.transform);
    }
}
