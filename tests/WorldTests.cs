/*
 * Checks the gameplay world's creatures, vehicles and breakable props by moving the player
 * directly and advancing simulated time, then reading positions, animations, rigidbody state and
 * the score label. Round boots the game, waits and loads map 1's scene. PlayerTo teleports the
 * shared goat controller's transform, and At and Find look objects up by name. Tests use exact
 * score text to show that a hit counted the expected points, and use a where command reporting
 * "not found" to show an object was destroyed. The last two tests start in the WFX demo scene
 * instead of a round.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests
{
	/// <summary>
	/// Every player move in these tests goes through this shared instance's transform.
	/// </summary>
	static GoatController Goat { get { return GoatController.SharedController(); } }
	static GameObject Find(string name) { return GameObject.Find(name); }
	static Vector3 At(string name) { return Find(name).transform.position; }
	/// <summary>
	/// Score is read as label text, so expected values are strings such as "5".
	/// </summary>
	static string Score { get { return GameController.SharedController().scoreLabel.text; } }

	/// <summary>Boots and opens map 1's round (the world is in every map).</summary>
	static Game Round()
	{
		var game = new Game();
		game.Run("wait 1", "load GamePlayScene1", "wait 0.1");
		return game;
	}

	/// <summary>Puts the player at a place, as if it had walked there.</summary>
	static void PlayerTo(float x, float z, float y = 0) { Goat.transform.position = new Vector3(x, y, z); }

	[Fact]
	public void CreatureStopsAtThePlayerScoresAndWalksOnThreeSecondsLater()
	{
		using (var game = Round())
		{
			// Six units ahead of the deer on z, the player is met by the walking deer within 1.5
			// seconds.
			PlayerTo(30, At("Deer").z + 6);
			game.Run("wait 1.5");
			Vector3 stopped = At("Deer");
			game.Run("wait 1");
			// While attacking, the deer stays still and scores 5. About three seconds after
			// contact it walks again and moves more than one unit along z.
			Assert.Equal(stopped, At("Deer"));
			Assert.True(Find("Deer").animation.IsPlaying("hornAttack1"));
			Assert.Equal("5", Score);
			float z = At("Deer").z;
			game.Run("wait 2");
			Assert.True(At("Deer").z > z + 1);
			Assert.True(Find("Deer").animation.IsPlaying("walk"));
		}
	}

	[Fact]
	public void EveryCreaturePlaysItsAttackAndReportsItsHit()
	{
		using (var game = Round())
		{
			var attacks = new Dictionary<string, string> { { "Deer", "hornAttack1" }, { "LION", "roar" }, { "ELEPHANT", "TuskComboAttack" },
				{ "Trex", "bite" }, { "Raptor", "attack" }, { "Recluse Spider", "attack" } };
			PlayerTo(30, 50);
			// All six creatures are put 1.5 units short of the player on z at once so every attack
			// lands together, and 175 is their combined points.
			foreach (string name in attacks.Keys) Find(name).transform.position = new Vector3(30, 0, 48.5f);
			game.Run("wait 0.5");
			foreach (var pair in attacks) Assert.True(Find(pair.Key).animation.IsPlaying(pair.Value), pair.Key);
			Assert.Equal("175", Score);
			game.Run("wait 3");
			// Three seconds later each one has walked on past z 49.
			foreach (string name in attacks.Keys) Assert.True(At(name).z > 49, name);
		}
	}

	[Fact]
	public void PersonWalksAndIsGoneWhenTouchedFor15()
	{
		using (var game = Round())
		{
			float z = At("Postman").z;
			game.Run("wait 1");
			// Before being touched, the postman walks along +z, covering more than 0.9 units in
			// one second.
			Assert.True(At("Postman").z > z + 0.9f);
			PlayerTo(30, At("Postman").z + 1.5f);
			// Touching the postman destroys it and scores 15.
			Assert.Contains("Postman not found", game.Run("wait 1.5", "where Postman"));
			Assert.Equal("15", Score);
		}
	}

	[Fact]
	public void PersonIsThrownByAnExplosionForTwoSeconds()
	{
		using (var game = Round())
		{
			GameObject man = Find("Postman");
			// The explosion origin is one unit below and three behind the man on z, so the push
			// sends him up and forward.
			man.SendMessage("AddExplosionForce", man.transform.position + new Vector3(0, -1, -3));
			game.Run("wait 1");
			Assert.True(man.rigidbody.velocity.magnitude > 5);
			game.Run("wait 1.5");
			// About 2.5 seconds after the push, the throw is over and his z velocity is back to 1.
			Assert.Equal(1f, man.rigidbody.velocity.z, 2);
		}
	}

	[Fact]
	public void TrainRunsTurnsBackIsDerailedAndReplacedAndThePathTruckDrops()
	{
		using (var game = Round())
		{
			game.Run("wait 1.5");
			// The train reaches x 62 at 1.5 seconds and is heading back below 60 a second later.
			// The truck on its path is gone about a second after the train reaches its end point,
			// where the train holds still.
			Assert.Equal(62f, At("Train1").x, 1);
			game.Run("wait 1");
			Assert.True(At("Train1").x < 60);
			game.Run("wait 2.5");
			float end = At("Train1").x;
			Assert.Contains("Car_Truck not found", game.Run("wait 1", "where Car_Truck"));
			Assert.Equal(end, At("Train1").x, 2);
			game.Run("wait 2");
			// After resting at its end, the train runs more than 10 units past it within two
			// seconds.
			Assert.True(At("Train1").x > end + 10);
			// Standing on the track at (75, 41.1) derails the train for 30 points. It switches to
			// gravity and then stays where it fell.
			PlayerTo(75, 41.1f);
			game.Run("wait 1");
			Assert.Equal("30", Score);
			Vector3 derailed = At("Train1");
			Assert.True(Find("Train1").rigidbody.useGravity);
			game.Run("wait 4");
			Assert.Equal(derailed, At("Train1"));
			game.Run("wait 1.2");
			Assert.False(Find("Trains"));
			Assert.True(Find("TrainGroup(Clone)"));
			// About 5.2 seconds after derailing, the Trains group is gone and a fresh TrainGroup
			// clone has a train back at x 62.
			Assert.Equal(62f, At("Train1").x, 1);
		}
	}

	[Fact]
	public void TrainCarsTurnOnStop1DerailOnStop2AndIgnoreStopsJustAfterStarting()
	{
		using (var game = Round())
		{
			// After Stop 1, Train1 is past x 62 and Train2 is below x 71 within 2.5 seconds.
			game.Run("send Train1 Stop 1", "wait 2.5");
			Assert.True(At("Train1").x > 62);
			Assert.True(At("Train2").x < 71);
			game.Run("send Train2 Stop 2");
			Assert.True(Find("Train2").collider.isTrigger);
			// The first Stop 2 leaves the collider a trigger. The same message one second later
			// derails the car: the trigger is off, gravity is on and all constraints are cleared.
			game.Run("wait 1", "send Train2 Stop 2");
			Assert.False(Find("Train2").collider.isTrigger);
			Assert.True(Find("Train2").rigidbody.useGravity);
			Assert.Equal(RigidbodyConstraints.None, Find("Train2").rigidbody.constraints);
			// Derailing a single car is enough for the group to be replaced after 5.2 seconds.
			game.Run("wait 5.2");
			Assert.False(Find("Trains"));
			Assert.True(Find("TrainGroup(Clone)"));
		}
	}

	[Fact]
	public void HelicopterClimbsHoldsThenFliesAndPalletsStartAHueyAndLiftThePlayer()
	{
		using (var game = Round())
		{
			// Standing at (53.4, 50) sets the helicopter off. Within three seconds it has climbed
			// above 14 while kinematic and scored 50, and in the next second it moves more than 5
			// units along z.
			PlayerTo(53.4f, 50);
			game.Run("wait 3");
			Vector3 copter = At("Helicopter");
			Assert.True(copter.y > 14);
			Assert.True(Find("Helicopter").rigidbody.isKinematic);
			Assert.Equal("50", Score);
			game.Run("wait 1");
			Assert.True(At("Helicopter").z > copter.z + 5);
			// Point (60, 46) starts the Huey off the ground. Point (60, 58) lifts the player on
			// the moving pallet to at least 5.5, riding 0.1 above it, and leaving for (50, 50)
			// drops the pallet back to 0 within half a second.
			PlayerTo(60, 46);
			game.Run("wait 1.5");
			Assert.True(At("Huey").y > 1);
			PlayerTo(60, 58);
			game.Run("wait 2");
			Assert.True(At("Player").y >= 5.5f);
			Assert.Equal(At("Player").y, At("MovingPallet").y + 0.1f, 2);
			PlayerTo(50, 50);
			game.Run("wait 0.5");
			Assert.Equal(0f, At("MovingPallet").y);
		}
	}

	[Fact]
	public void HueyBobsBetweenZeroAndEightOrLaunchesToElevenAndFliesItsPath()
	{
		using (var game = Round())
		{
			game.Run("send Huey Activate");
			float top = 0, low = 100;
			// Samples the height every 0.1 seconds for 8 seconds. low only counts samples taken
			// after the first climb above 8, so the two assertions prove the Huey rose above 8 and
			// then came back down to 0 or below.
			for (int i = 0; i < 80; i++) { game.Run("wait 0.1"); float y = At("Huey").y; top = System.Math.Max(top, y); if (top > 8) low = System.Math.Min(low, y); }
			Assert.True(top > 8);
			Assert.True(low <= 0);
			game.Run("send Huey Deactivate", "wait 5");
			// After Deactivate, the Huey is kinematic again within five seconds.
			Assert.True(Find("Huey").rigidbody.isKinematic);
			// Huey2 instead launches to at least 11 with gravity off, and after Deactivate it
			// still flies more than 5 units along z in one second.
			game.Run("send Huey2 Activate", "wait 3");
			Assert.True(At("Huey2").y >= 11);
			Assert.False(Find("Huey2").rigidbody.useGravity);
			float z = At("Huey2").z;
			game.Run("send Huey2 Deactivate", "wait 1");
			Assert.True(At("Huey2").z > z + 5);
		}
	}

	[Fact]
	public void LandedHelicopterExplodesWithAnEffectOrElseFallsFree()
	{
		using (var game = Round())
		{
			game.Run("send Helicopter Landed");
			// With an explosion effect set, Landed spawns a clone of it carrying DestroyEffect,
			// and the helicopter is gone within half a second.
			Assert.True(Find(GameController.SharedController().explosionEffect.name + "(Clone)").GetComponent<DestroyEffect>());
			Assert.Contains("Helicopter not found", game.Run("wait 0.5", "where Helicopter"));
		}
		// A separate Game is built so that clearing explosionEffect affects only this run. Without
		// an effect, Landed leaves a free, non-kinematic body of mass 1, its smoke child is no
		// longer found and its rotor animator is off.
		using (var game = new Game())
		{
			game.Run("wait 1", "load GamePlayScene1");
			GameController.SharedController().explosionEffect = null;
			game.Run("send Helicopter Activate", "wait 3", "send Helicopter Landed");
			Rigidbody body = Find("Helicopter").rigidbody;
			Assert.False(body.isKinematic);
			Assert.Equal(RigidbodyConstraints.None, body.constraints);
			Assert.Equal(1f, body.mass);
			Assert.False(Find("Helicopter/Smoke"));
			Assert.False(Find("Helicopter/Rotor").GetComponent<Animator>().enabled);
		}
	}

	[Fact]
	public void PlaneFliesIsThrownAndResetRocketRisesAwayGastaroidRuns()
	{
		using (var game = Round())
		{
			Vector3 plane = At("Plane");
			game.Run("wait 0.8");
			// The plane holds still for the first 0.8 seconds and is moving by 1.8 seconds, by
			// which time the gastaroid has run past z 60.
			Assert.Equal(plane, At("Plane"));
			game.Run("wait 1");
			Assert.NotEqual(plane, At("Plane"));
			Assert.True(At("Gastaroid").z > 60);
			Vector3 p = At("Plane");
			// Placing the player at the plane's spot, half a unit up, hits it for 50 and turns its
			// gravity on. Five seconds later gravity is off again.
			PlayerTo(p.x, p.z, 0.5f);
			game.Run("wait 0.1");
			Assert.Equal("50", Score);
			Assert.True(Find("Plane").rigidbody.useGravity);
			game.Run("wait 5");
			Assert.False(Find("Plane").rigidbody.useGravity);
			// ActivateRocket, sent to the game controller, lifts the rocket above 10 in three
			// seconds with the flame kept at its position, and the rocket is removed within seven
			// more.
			game.Run("send GameController ActivateRocket", "wait 3");
			Assert.True(At("Rocket").y > 10);
			Assert.Equal(At("Rocket"), At("Flame"));
			Assert.Contains("Rocket not found", game.Run("wait 7", "where Rocket"));
		}
	}

	[Fact]
	public void GastaroidWaitsWhileItFacesAMetalFenceAndFreesWhatItRunsInto()
	{
		using (var game = new Game())
		{
			game.Run("wait 1", "load GamePlayScene1");
			// Retagging the brick wall as MetalFence holds the gastaroid at z 56 in front of it.
			// Untagging lets it run again, and the wall it hits has its constraints cleared.
			Find("Brick_wall").tag = "MetalFence";
			game.Run("wait 1");
			Assert.Equal(56f, At("Gastaroid").z, 1);
			Find("Brick_wall").tag = "Untagged";
			game.Run("wait 1.5");
			Assert.True(Find("Gastaroid").animation.IsPlaying("run"));
			Assert.Equal(RigidbodyConstraints.None, Find("Brick_wall").rigidbody.constraints);
		}
	}

	[Fact]
	public void BoatDropsItsCratesWhichScoreOnlyOnceTheyAreInTheWater()
	{
		using (var game = Round())
		{
			GameObject crate = Find("Crate1");
			// Standing at (92.9, 60) makes the boat drop its crates. After one short wait the
			// crate has a Rigidbody, and the boat can only yaw and move horizontally, since X and
			// Z rotation and Y position are frozen.
			PlayerTo(92.9f, 60);
			game.Run("wait 0.02");
			Assert.True(crate.rigidbody);
			Assert.Equal(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY, Find("Boat").rigidbody.constraints);
			Vector3 c = crate.transform.position;
			// A crate touched right after dropping scores nothing. Three seconds later, once it is
			// in the water, touching it scores 1 and destroys it.
			PlayerTo(c.x, c.z, c.y);
			game.Run("wait 0.1");
			Assert.Equal("0", Score);
			PlayerTo(50, 50);
			game.Run("wait 3");
			c = crate.transform.position;
			PlayerTo(c.x, c.z, c.y);
			game.Run("wait 0.1");
			Assert.Equal("1", Score);
			Assert.False(crate);
		}
	}

	[Fact]
	public void TreeIsFrozenUntilThePlayerHitsItThenScores()
	{
		using (var game = Round())
		{
			// The tree starts with every axis frozen. Touching it at (74.6, 50) clears the
			// constraints and shows the tree bonus.
			Rigidbody tree = Find("PalmTree").rigidbody;
			Assert.Equal(RigidbodyConstraints.FreezeAll, tree.constraints);
			PlayerTo(74.6f, 50);
			string screen = game.Run("wait 0.1", "show");
			Assert.Equal(RigidbodyConstraints.None, tree.constraints);
			Assert.Contains("BonusLabel: Tree + 10", screen);
		}
	}

	[Fact]
	public void ObjectsActByTheirNames()
	{
		using (var game = Round())
		{
			// touch moves the player onto an object's position at ground height and returns the
			// text produced during one 0.1 second wait.
			System.Func<string, string> touch = name => { Vector3 p = At(name); PlayerTo(p.x, p.z); return game.Run("wait 0.1"); };
			// Each name gets its own reaction: the grill hisses and gains Water, the airplane gets
			// explosion05 at its spot, the football and the cow vanish, and touching Barrel6 gives
			// Barrel7 water.
			Assert.Contains("[audio] GrillHiss", touch("Grill"));
			Assert.True(Find("Grill1/Water"));
			touch("Airplane");
			Assert.Equal(At("Airplane"), At("explosion05(Clone)"));
			touch("football");
			Assert.False(Find("football"));
			touch("Barrel6");
			Assert.True(Find("Barrel7/Water"));
			touch("Cow");
			Assert.False(Find("Cow"));
			Find("Wood_fence").SendMessage("AddExplosionForce", At("Wood_fence") + new Vector3(0, -1, -2));
			// After 3.3 seconds the grill water and the airplane are gone and the fence is still
			// moving from its push. The explosion clone is gone 3.6 seconds after that.
			game.Run("wait 3.3");
			Assert.False(Find("Grill1/Water"));
			Assert.False(Find("Airplane"));
			Assert.True(Find("Wood_fence").rigidbody.velocity.magnitude > 1);
			game.Run("wait 3.6");
			Assert.False(Find("explosion05(Clone)"));
		}
	}

	[Fact]
	public void FarTowerHidesHalfASecondAfterLeavingViewAndShowsWhenSeenAgain()
	{
		using (var game = Round())
		{
			GameObject tower = Find("FarTower");
			Renderer top = Find("FarTower/Top").renderer;
			game.Run("wait 8");
			Assert.True(top.enabled && tower.collider.enabled);
			// Holding the stick right keeps the tower's top shown through the first 0.6 seconds;
			// after 1.1 seconds the top and the collider are off while the base renderer stays on.
			// Holding it left for 0.8 seconds shows both again.
			game.Run("stick 100 0", "wait 0.6");
			Assert.True(top.enabled);
			game.Run("wait 0.5", "stick 0 0");
			Assert.False(top.enabled || tower.collider.enabled);
			Assert.True(tower.renderer.enabled);
			game.Run("stick -100 0", "wait 0.8", "stick 0 0");
			Assert.True(top.enabled && tower.collider.enabled);
		}
	}

	[Fact]
	public void ClickOnTheWallSpawnsAParticleThatGoesWhenItsParticlesFinish()
	{
		using (var game = new Game(scene: "WFXDemoScene"))
		{
			// A click at (480, 320) spawns the particle at (0, 0, 9.5) facing Vector3.back, and it
			// is destroyed within 1.5 seconds, once its particles finish.
			game.Run("click 480 320");
			Transform particle = Find("WFX_Particle(Clone)").transform;
			Assert.Equal(new Vector3(0, 0, 9.5f), particle.position);
			Assert.True(particle.forward == Vector3.back);
			game.Run("wait 1.5");
			Assert.False(Find("WFX_Particle(Clone)"));
		}
	}

	[Fact]
	public void WfxHelpersFlickerTurnAndDeactivateTheLoadingSpriteSpinsAndTheBillboardFacesTheCamera()
	{
		using (var game = new Game(scene: "WFXDemoScene"))
		{
			// LoadingGroup is instantiated from Resources so that its spinning sprite can be
			// checked.
			var group = (GameObject)Object.Instantiate(Resources.Load("LoadingGroup"));
			Light light = Find("Flicker").light;
			int flips = 0;
			// Counts on/off changes over 50 steps of 0.02 seconds, one second in all, and accepts
			// 8 to 10 flips.
			for (int i = 0; i < 50; i++) { bool was = light.enabled; game.Run("wait 0.02"); if (was != light.enabled) flips++; }
			Assert.InRange(flips, 8, 10);
			Assert.Contains("Smoke at (2.0, 0.0, 5.0) inactive", game.Run("where Smoke"));
			Assert.InRange(Find("RandomDir").transform.eulerAngles.y, 0.01f, 360f);
			// The expected z angle is 309, a turn of -51 degrees wrapped into the 0 to 360 range.
			Assert.Equal(360f - 51f, group.transform.Find("LoadingSprite").localEulerAngles.z, 0);
			Camera.main.transform.rotation = Quaternion.Euler(0, 0, 90);
			game.Run("wait 0.02");
			Vector3[] corners = Find("Billboard").GetComponent<ParticleSystemRenderer>().mesh.vertices;
			Assert.Equal(4, corners.Length);
			// With the camera rolled 90 degrees about z, the billboard's first corner must be the
			// unit quad's lower-left corner rotated by the same roll.
			Assert.True(corners[0] == Quaternion.Euler(0, 0, 90) * new Vector3(-0.5f, -0.5f, 0));
		}
	}
}
