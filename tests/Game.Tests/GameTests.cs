// The rail and its action scenes, shooting, reload, power-ups, hostage, props, enemies, timer, death and score.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// Both helpers read the live objects through Configuration, so they always refer to the
	/// current game level.
	/// </summary>
	static AvatarScript Avatar { get { return Configuration.instance.avatarScript; } }
	static ScoreSaveScript Score { get { return Configuration.instance.scoreGlobal; } }

	static void Clear(string scene) {
		// Destroys every child of the named scene object, which is how the tests clear an action
		// scene so the rail moves on.
		foreach (Transform child in GameObject.Find(scene).transform) { UnityEngine.Object.Destroy(child.gameObject); }
	}

	// The game level, run until the rail has reached scene1 and the camera has stopped.
	static void AtScene1() {
		Play.Start("game");
		// After 3.5 s the rail has reached scene1 and the camera has stopped.
		Host.Run(3.5f);
	}

	[Fact]
	public void RailStopsAtEachActionSceneUntilItIsClearedThenWins() {
		AtScene1();
		// A rail speed of 0 means it is held at the action scene, and its time stays the same
		// until the scene is cleared.
		AnimationState rail = Play.Find<Animation>("Avatar")["MoV_CAM"];
		Assert.Equal(0, rail.speed);
		Assert.Equal("walking", Play.Find<npcAnimator>("walker").currentAnim);
		float stoppedAt = rail.time;
		Host.Run(1);
		Assert.Equal(stoppedAt, rail.time);
		Clear("scene1");
		Host.Run(4);
		Assert.True(rail.time > stoppedAt);
		Assert.Equal("scene2", Configuration.instance.currentSceneScript.scenename);
		Assert.NotNull(GameObject.Find("gunman1"));
		Assert.Null(GameObject.Find("gunman2"));
		// The scene2 gunmen appear one after another: gunman2 shows up only after gunman1 is gone.
		UnityEngine.Object.Destroy(GameObject.Find("gunman1"));
		Host.Run(2);
		Assert.NotNull(GameObject.Find("gunman2"));
		// Clears whatever scene is current every 0.5 s, for at most 40 steps (20 s), until the
		// level changes. The result must be win.
		for (int i = 0; i < 40 && Application.loadedLevelName == "game"; i++) {
			GameObject scene = Configuration.instance.currentScene.GetComponent<CurrentSceneScript>().currentScene.gameObject;
			if (scene.transform.GetChildCount() > 0) { Clear(scene.name); }
			Host.Run(0.5f);
		}
		Assert.Equal("win", Application.loadedLevelName);
	}

	[Fact]
	public void ShotKillsAnEnemyIntoARagdollWithScoreParticlesLightAndHole() {
		AtScene1();
		Play.Shoot("walker/body");
		// A body shot uses one of the 6 bullets and shows 100 points.
		Assert.Equal(5, Avatar.currentBullets);
		Assert.Contains("[sound] Avatar: snd_shoot01", Play.Log);
		Assert.Equal("100", GameObject.Find("scoreSpawn(Clone)").GetComponent<TextMesh>().text);
		Assert.NotNull(GameObject.Find("bloodEmiter(Clone)"));
		Assert.NotNull(GameObject.Find("shootLight(Clone)"));
		Host.Run(0.2f);
		// 0.2 s later the walker has been replaced by its ragdoll.
		Assert.Null(GameObject.Find("walker"));
		Assert.NotNull(GameObject.Find("ragdoll(Clone)"));
		Assert.True(Avatar.currentScore > 100);
		Play.Shoot("wall");
		Assert.NotNull(GameObject.Find("bulletHole(Clone)"));
		// The hole lasts exactly the configured time.
		Host.Run(Configuration.instance.bulletHoleDestroyTime);
		Assert.Null(GameObject.Find("bulletHole(Clone)"));
	}

	[Fact]
	public void DecalsSwitchedOffGoAtOnce() {
		AtScene1();
		Play.Shoot("wall");
		// Turning decals off removes holes already placed within 0.1 s.
		Configuration.instance.shouldDisplayDecals = false;
		Host.Run(0.1f);
		Assert.Null(GameObject.Find("bulletHole(Clone)"));
	}

	[Fact]
	public void HeadshotScoresMoreThanABodyShotAndAMissEndsTheCombo() {
		AtScene1();
		Play.Shoot("walker/head");
		// A headshot shows 200 against the body shot's 100.
		Assert.Equal("200", GameObject.Find("scoreSpawn(Clone)").GetComponent<TextMesh>().text);
		Host.Run(0.2f);
		Play.Shoot("runner/body");
		Host.Run(0.2f);
		Assert.Equal(2, Avatar.hitsCombo);
		Play.Shoot("wall");
		Assert.Equal(0, Avatar.hitsCombo);
		// 3 shots with 2 hits; the miss sets the combo back to 0 but keeps the counts.
		Assert.Equal(2, Avatar.shootsHitAmmount);
		Assert.Equal(3, Avatar.shootsAmmount);
	}

	[Fact]
	public void KeyReloadFillsTheMagazineAfterTheReloadTime() {
		AtScene1();
		Play.Shoot("wall");
		Host.Press("Reload");
		Host.Frame();
		Assert.True(Avatar.isReloading);
		// 0.6 s is enough for the reload time, after which the magazine is back to 6.
		Host.Run(0.6f);
		Assert.False(Avatar.isReloading);
		Assert.Equal(6, Avatar.currentBullets);
	}

	[Fact]
	public void EmptyPistolReloadsByItselfAndDoesNotShootMeanwhile() {
		AtScene1();
		for (int i = 0; i < 6; i++) { Play.Shoot("wall"); Host.Run(0.1f); }
		Assert.Equal(0, Avatar.currentBullets);
		Assert.True(Avatar.isReloading);
		// This shot during the automatic reload must not be counted, so shootsAmmount stays at 6.
		Play.Shoot("wall");
		Assert.Equal(6, Avatar.shootsAmmount);
		Host.Run(1);
		Assert.Equal(6, Avatar.currentBullets);
	}

	[Fact]
	public void PowerUpsGiveTheShotgunALifeAndAStarThenGo() {
		AtScene1();
		Avatar.currentLifes = 2;
		Play.Shoot("medicKit");
		Assert.Equal(3, Avatar.currentLifes);
		Assert.Contains("[sound] medicKit: snd_powerUpMedicKit", Play.Log);
		Host.Run(0.1f);
		Play.Shoot("star");
		// Each pick-up is checked as soon as it is shot: a life up to 3, one star, and the shotgun
		// mode (5) with 10 shells.
		Assert.Equal(1, Score._starAmmount);
		Host.Run(0.1f);
		Play.Shoot("shotgun");
		Assert.Equal(5, Avatar.weaponMode);
		Assert.Equal(10, Avatar.currentSGBullets);
		// 1.1 s later all three pick-ups are gone.
		Host.Run(1.1f);
		Assert.Null(GameObject.Find("shotgun"));
		Assert.Null(GameObject.Find("medicKit"));
		Assert.Null(GameObject.Find("star"));
	}

	[Fact]
	public void ShotgunFiresFivePelletsAndFallsBackToThePistolWhenEmpty() {
		AtScene1();
		Avatar.switchToShootGun();
		Host.Click(400, 120);
		Host.Frame();
		// One click fires five pellets, each leaving a decal, and uses one of the 10 shells.
		Assert.Equal(5, Host.Live<decalDestroyScript>().Count);
		Assert.Equal(9, Avatar.currentSGBullets);
		Host.Run(0.6f);
		// With one shell left, the next shot empties the shotgun, which falls back to the pistol
		// (mode 0) with a full magazine.
		Avatar.currentSGBullets = 1;
		Host.Click(400, 120);
		Host.Frame();
		Assert.Equal(0, Avatar.weaponMode);
		Assert.Equal(6, Avatar.currentBullets);
	}

	[Fact]
	public void HostageCostsPointsAndALifeThenCannotBeHitForTwoSeconds() {
		AtScene1();
		// The star puts 1000 on the shown score, so the hostage's cost can be read from it.
		Play.Shoot("star");
		Host.Run(0.1f);
		Play.Shoot("hostage");
		Assert.Equal(2, Avatar.currentLifes);
		Host.Frame();
		// A hostage hit costs 300 points and a life: 1000 − 300 = 700, with lives going from 3 to
		// 2.
		Assert.Equal(1000 - 300, Score.scoreToShow);
		Host.Run(0.5f);
		Play.Shoot("hostage");
		Host.Frame();
		// Within the two-second grace a second hostage shot costs nothing.
		Assert.Equal(700, Score.scoreToShow);
		Host.Run(2);
		Play.Shoot("hostage");
		Host.Frame();
		// After the grace it costs again: 700 − 300 = 400, and one life is left.
		Assert.Equal(400, Score.scoreToShow);
		Assert.Equal(1, Avatar.currentLifes);
	}

	[Fact]
	public void PropsBreakGetKickedAndGoAfterTheirHits() {
		AtScene1();
		Assert.False(GameObject.Find("vase").transform.Find("broken").gameObject.active);
		Play.Shoot("vase");
		// A shot swaps the vase's fixed child for its broken one.
		Assert.False(GameObject.Find("vase").transform.Find("fixed").gameObject.active);
		Assert.True(GameObject.Find("vase").transform.Find("broken").gameObject.active);
		Host.Run(0.1f);
		for (int i = 0; i < 3; i++) { Play.Shoot("target/bottle" + i); Host.Run(0.1f); }
		// Three shots give the bottles velocity, and the target's shot counter is back to 0.
		Assert.True(GameObject.Find("bottle0").rigidbody.velocity.magnitude > 0);
		Assert.Equal(0, GameObject.Find("target").GetComponent<npcShootCounter>().shoots);
		Host.Run(5);
		Assert.Null(GameObject.Find("vase"));
		Assert.Null(GameObject.Find("target"));
		Clear("scene1");
		// Waits at most 400 frames for the kicker to exist and play "kick". The crate is still at
		// rest at that point and is moving 0.6 s later.
		for (int i = 0; i < 400 && (GameObject.Find("kicker") == null || Play.Find<npcAnimator>("kicker").currentAnim != "kick"); i++) { Host.Frame(); }
		Assert.Equal(Vector3.zero, Play.Find<Rigidbody>("crate").velocity);
		Host.Run(0.6f);
		Assert.True(Play.Find<Rigidbody>("crate").velocity.magnitude > 0);
		Host.Run(1);
		Assert.Contains("[sound] One shot audio: snd_crate", Play.Log);
	}

	[Fact]
	public void WalkersAndRunnersMoveThenHandOverToTheirNextScript() {
		Play.Start("game");
		// At 2.2 s the enemies are still moving, before the rail stops at 3.5 s.
		Host.Run(2.2f);
		Vector3 start = GameObject.Find("walker").transform.position;
		Host.Run(1);
		Assert.True(GameObject.Find("walker").transform.position.x > start.x);
		Assert.Equal("running_aiming", Play.Find<npcAnimator>("runner").currentAnim);
		Host.Run(2);
		// At the end of its walk, the walker's movement script disables itself and the croucher
		// script takes over.
		Assert.False(Play.Find<npcWalker>("walker").enabled);
		Assert.True(Play.Find<npcCroucher>("walker").enabled);
		Assert.True(Play.Find<npcIdleShooting>("runner").enabled);
	}

	static npcAnimator Spawned(string name) {
		// Waits at most 500 frames for the object, then one more frame before its animator is
		// read.
		for (int i = 0; i < 500 && GameObject.Find(name) == null; i++) { Host.Frame(); }
		Host.Frame();
		return Play.Find<npcAnimator>(name);
	}

	// The spawner's gunmen take their forced states before chances, in order (npcScript.popFirst): one aims up, one hides to the left.
	[Fact]
	public void ForcedStatesComeFirstAimingUpAndHidingToASide() {
		AtScene1();
		Clear("scene1");
		npcAnimator gunman = Spawned("gunman1");
		Assert.Equal("idle_shooting_up", gunman.currentAnim);
		// 3.1 s later the forced state has run: the gunman fires upward and the forced list has
		// been used up.
		Host.Run(3.1f);
		Assert.Equal("shooting_up", gunman.currentAnim);
		Assert.Contains("[sound] One shot audio: snd_enemyShoot", Play.Log);
		Assert.Empty(Play.Find<npcIdleShooting>("gunman1").forcedStates);
		UnityEngine.Object.Destroy(gunman.gameObject);
		gunman = Spawned("gunman2");
		// The second gunman hides first, then uncovers after 3.1 s and shoots 1.5 s after that.
		Assert.Equal("covering_left", gunman.currentAnim);
		Host.Run(3.1f);
		Assert.Equal("uncovering_left", gunman.currentAnim);
		Host.Run(1.5f);
		Assert.Equal("shooting", gunman.currentAnim);
		Assert.Empty(Play.Find<npcCroucher>("gunman2").forcedStates);
	}

	[Fact]
	public void HitBossRollsAside() {
		Play.Start("game");
		Host.Run(3.5f);
		Clear("scene1");
		// Clearing scene1 and scene2 with these waits (3.5, 4 and 6 s) brings the rail to scene3,
		// where the boss is.
		Host.Run(4);
		Clear("scene2");
		Host.Run(6);
		Assert.Equal("scene3", Configuration.instance.currentSceneScript.scenename);
		bossAIScript boss = Play.Find<bossAIScript>("boss");
		// Putting the boss in Shoot with forced state 1 queued makes a body hit turn into Roll
		// within 0.15 s.
		boss.currentState = (int)bossAIScript.StatesEnum.Shoot;
		boss.forcedStates = new[] { 1, 1, 1 };
		Play.Shoot("boss/body");
		Host.Run(0.15f);
		Assert.Equal((int)bossAIScript.StatesEnum.Roll, boss.currentState);
		Assert.True(boss._rolling);
		Assert.Equal("roll", Play.Find<npcAnimator>("boss").currentAnim);
	}

	[Fact]
	public void ShootingEnemyFiresBulletsThatFlyForward() {
		AtScene1();
		npcIdleShooting shooter = Play.Find<npcIdleShooting>("runner");
		Host.Run(1);
		// Forces state 1, which is shooting, and restarts the script, so a bullet exists just
		// after idle_time.
		shooter.forcedStates = new[] { 1 };
		shooter.enableMe();
		Host.Run(shooter.idle_time + 0.1f);
		GameObject bullet = GameObject.Find("enemyBullet(Clone)");
		Assert.NotNull(bullet);
		Vector3 from = bullet.transform.position;
		Host.Run(0.2f);
		// The bullet moves more than 0.5 units in 0.2 s.
		Assert.True((bullet.transform.position - from).magnitude > 0.5f);
		// Another shooting clip keeps one loop of shots: at once, then every 0.4 s.
		UnityEngine.Object.Destroy(GameObject.Find("walker"));
		int before = Regex.Matches(Play.Log, "snd_enemyShoot").Count;
		Play.Find<npcAnimator>("runner").setAnim("shooting_up", false);
		Host.Run(0.9f);
		// In 0.9 s the loop fires at 0, 0.4 and 0.8 s, which is 3 shots.
		Assert.Equal(3, Regex.Matches(Play.Log, "snd_enemyShoot").Count - before);
	}

	// The clock shows its ten layers in turn, filling in the same game time on a slow machine's frames.
	[Fact]
	public void FullEnemyTimerHitsTheAvatarWhileItShoots() {
		AtScene1();
		npcCroucher croucher = Play.Find<npcCroucher>("walker");
		Host.Run(1);
		// Forces state 3 three times, so the croucher keeps its clock running.
		croucher.forcedStates = new[] { 3, 3, 3 };
		enemyTimerScript clock = Play.Find<npcTimerScript>("walker").enemyTimer.GetComponent<enemyTimerScript>();
		List<int> shown = new List<int> { 0 };
		// Frames of 0.15 s; the clock must still pass through every layer.
		Host.FrameTime = 0.15f;
		for (int i = 0; i < 60 && Avatar.currentLifes == 3; i++) {
			Host.Frame();
			// The layer shown is the one at its initial position, the same check Program's look
			// command uses. A change is recorded only when the index differs from the last one.
			int layer = Array.FindIndex(clock.clockLayers, l => l.transform.localPosition == clock.initPosition);
			if (layer != shown[shown.Count - 1]) { shown.Add(layer); }
		}
		// All ten layers show in turn, then the clock goes back to 0 once the avatar is hit. The
		// loop stops at 60 frames (9 s) or at the first lost life.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 0 }, shown);
		Assert.Equal(2, Avatar.currentLifes);
		Assert.True(GameObject.Find("Camara_Hit").active);
		Assert.True(Configuration.instance.prefabs.avatarBloodStain.active);
		Assert.Contains("[sound] Avatar: snd_hit01", Play.Log);
	}

	[Fact]
	public void HitHalvesTheEnemyTimeAndTheBonusIsTheTimeLeft() {
		AtScene1();
		// Health 200 keeps the runner alive after one body shot.
		Play.Find<npcScript>("runner").health = 200;
		npcTimerScript timer = Play.Find<npcTimerScript>("runner");
		Host.Run(1);
		float before = timer.currentTime;
		Play.Shoot("runner/body");
		Assert.InRange(timer.currentTime, before / 2, before / 2 + 0.1f);
		// The bonus is the remaining time as a percentage, within one point. For example, 2 s left
		// of a 5 s maximum gives (int)(200 / 5) = 40, so the bonus must be 59 or 60.
		Assert.InRange(timer.bonusPoints, 99 - (int)(timer.currentTime * 100 / timer.maxTime), 100 - (int)(timer.currentTime * 100 / timer.maxTime));
	}

	[Fact]
	public void LastLifeLostPaysTheScoreAndLoadsLose() {
		AtScene1();
		Play.Shoot("star");
		Host.Run(0.1f);
		Avatar.currentLifes = 1;
		Avatar.recieveHit(0);
		Assert.Equal(0, Avatar.currentLifes);
		Play.UntilLevel("lose");
		Assert.Equal("lose", Application.loadedLevelName);
		// With no lives left to pay, the final score is just the star's 1000.
		Assert.Equal(1000, Play.Find<ScoreSaveScript>("scoreSave").score);
	}

	[Fact]
	public void ComboMultiplierStepsWithHitsInARow() {
		AtScene1();
		// Each combo length is paired with its multiplier: a combo of 4 gives 1, 5 gives 2, 10
		// gives 3, 15 gives 4, 20 gives 5, and 30 gives 6.
		int[] combos = { 4, 5, 10, 15, 20, 30 };
		int[] multipliers = { 1, 2, 3, 4, 5, 6 };
		for (int i = 0; i < combos.Length; i++) {
			Avatar.hitsCombo = combos[i];
			Score.updateScoreBoard();
			Assert.Equal(multipliers[i], Score.currentMultiplier);
		}
	}

	[Fact]
	public void ScorePaysCombosStarsAndLivesAndNeverShowsBelowZero() {
		AtScene1();
		Score.restaScore(500);
		Score.updateScoreBoard();
		// The shown score is clamped at 0 after the 500 is taken off.
		Assert.Equal(0, Score.scoreToShow);
		Avatar.hitsCombo = 5;
		Avatar.addCurrentScore(300);
		Score.updateScoreBoard();
		Score.payScore(5);
		// 300 points at the multiplier 2 that a combo of 5 gives pay 600.
		Assert.Equal(600, Score.score);
		Score.addStar(1);
		Score.restaScore(100);
		Score.updateScoreBoard();
		// 600 + 1000 for the star − 100 gives the 1500 shown.
		Assert.Equal(1500, Score.scoreToShow);
		Score.endGame();
		// At the end each of the three lives adds 500: 600 + 1000 + 1500 − 100 = 3000.
		Assert.Equal(600 + 1000 + 3 * 500 - 100, Score.score);
	}
}
