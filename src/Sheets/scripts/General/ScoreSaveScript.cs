/*
 * Tracks a session's score. Each payScore adds the avatar's current score times a combo
 * multiplier. Penalties build up separately and are capped so the shown total stays at or above
 * zero. endGame adds the star and remaining-lives bonuses. updateScoreBoard must run before
 * payScore or endGame, because it is what first fetches the configuration and avatar.
 */
using UnityEngine;

public class ScoreSaveScript : MonoBehaviour {
	
	private AvatarScript _avatar;
	
	public int _starAmmount;
	private Configuration _config;
	private int _score;
	private int _starPoints;
	private int _scoreToShow;
	private int _currentMultiplier;
	public int shoots;
	public int hits;
	public int _negativeScore;
	
	public int currentMultiplier{
		get{return _currentMultiplier;}	
	}
	
	public int scoreToShow{
		get{return _scoreToShow;}
	}
	
	public int score{
		get{return _score;}
	}

	void Start () {
		// Keeps the object named "unDestroyedObjets" alive across scene loads.
		DontDestroyOnLoad (GameObject.Find("unDestroyedObjets"));
		
	}
	
	public void addStar(int num){
		_starAmmount += num;
	}
	
	public void payScore(int hits){
		Debug.Log(_avatar.currentScore+" "+_currentMultiplier);
		// For example, a current score of 10 at a combo of 12 gives a multiplier of 3, so this
		// adds 30.
		_score += _avatar.currentScore*_currentMultiplier;
	}
	
	public void endGame(){
		_score = _score + (_starAmmount*_starPoints) + (_avatar.currentLifes*_config.points_lives) - _negativeScore;
		Debug.Log("endgame score : "+_score);
	}
	
	public void updateScoreBoard(){
		// Fetches these references once, on the first call.
		if(!_config){
			_config = Configuration.instance;
			_avatar = _config.avatarScript;
			_starPoints = _config.points_star;
		}
					
		// The multiplier goes up by one for every 5 combo hits: 1 below 5, up to 6 at 25 or more.
		if(_avatar.hitsCombo < 5){
			_currentMultiplier = 1;
		}else if(_avatar.hitsCombo >= 5 && _avatar.hitsCombo < 10){
			_currentMultiplier = 2;
		}else if(_avatar.hitsCombo >= 10 && _avatar.hitsCombo < 15){
			_currentMultiplier = 3;	
		}else if(_avatar.hitsCombo >= 15 && _avatar.hitsCombo < 20){
			_currentMultiplier = 4;		
		}else if(_avatar.hitsCombo >= 20 && _avatar.hitsCombo < 25){
			_currentMultiplier = 5;
		}else if(_avatar.hitsCombo >= 25){
			_currentMultiplier = 6;
		}
		
		//negative score
		if(_negativeScore > (_score + (_starAmmount*_starPoints))){ 
			_scoreToShow = 0;
			_negativeScore = (_score + (_starAmmount*_starPoints));
		}else{
			_scoreToShow = (_score + (_starAmmount*_starPoints)) - _negativeScore; 	
		}
		
		
		shoots = _avatar.shootsAmmount;
		hits = _avatar.shootsHitAmmount;
		
	}
	
	public void restaScore(int num){
		// Abs means a negative or positive argument both count as a penalty.
		_negativeScore += Mathf.Abs(num);
		if(_negativeScore > (_score + (_starAmmount*_starPoints))){ _negativeScore = (_score + (_starAmmount*_starPoints));}
	}
	
	public void addScore(int num){
		_score += Mathf.Abs(num);
	}
}
