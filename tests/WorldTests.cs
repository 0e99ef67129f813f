/*
 * Checks the level's world: enemies alerting, chasing and shooting, idle wandering, the bullet and
 * zombie pools, speech bubbles, thrown junk, the conveyer, arrows to far enemies, camera shake,
 * the progress glow and sprite sizes. Place moves an enemy found by name among those tagged Enemy;
 * the frames run after it let the scripts react. Play.Factory seeds Random with 1, so the random
 * tests repeat.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests {
  static GameObject Place(string name, float x, float y) {
    var go = Play.Enemy(name);
    go.transform.position = new Vector3(x, y);
    return go;
  }

  [Fact]
  public void APoliceManGetsAlertedChasesAndShootsButAWorkerNeverShoots() {
    Play.Factory();
    // At 6.5 units both enemies talk in the first frame, each showing a bubble.
    var police = Place("PoliceMan", 6.5f, 0).GetComponent<EnemyBehavior>();
    var worker = Place("Worker", -6.5f, 0).GetComponent<EnemyBehavior>();
    Assert.Contains("sound: policemantalk", Play.Run(1));
    Assert.Equal(2, Play.Bubbles.Length);
    // At 4 units both switch to chasing.
    police.transform.position = new Vector3(4, 0);
    worker.transform.position = new Vector3(-4, 0);
    Play.Run(1);
    Assert.Equal(PoliceManState.Chasing, police.state);
    Assert.Equal(PoliceManState.Chasing, worker.state);
    // At 2.5 units the police man shoots within five frames while the worker keeps chasing, and
    // exactly one shot sound is printed.
    police.transform.position = new Vector3(2.5f, 0);
    worker.transform.position = new Vector3(-2.5f, 0);
    var output = Play.Run(5);
    Assert.Equal(PoliceManState.Shooting, police.state);
    Assert.Equal(PoliceManState.Chasing, worker.state);
    Assert.Single(output.Split('\n'), l => l.StartsWith("sound: shot"));
  }

  [Fact]
  public void IdleEnemiesWanderAtRandom() {
    Play.Factory();
    // One hundred samples, one every fifth frame, cover 10 s; the first enemy must be seen both
    // idle and walking.
    var states = Enumerable.Range(0, 100).Select(_ => { Play.Run(5); return Play.Enemies[0].GetComponent<EnemyBehavior>().state; }).ToList();
    Assert.Contains(PoliceManState.Idle, states);
    Assert.Contains(PoliceManState.Walking, states);
  }

  [Fact]
  public void ABulletDamagesWhatItHitsAndGoesBackToItsPool() {
    Play.Factory();
    var pool = GameObject.Find("BulletPool").GetComponent<Pool>();
    // A bullet started at x -5 hits the player within 60 frames, taking health from 3 to 2, and
    // turns inactive.
    var bullet = pool.Obtain(new Vector3(-5, 0));
    Play.Run(60);
    Assert.Equal(2, Play.Player.GetComponent<Health>().health);
    Assert.False(bullet.activeSelf);
    // The pool hands the same inactive bullet back; ten more requests while it is out give ten new
    // ones, 11 children in all.
    Assert.Same(bullet, pool.Obtain(new Vector3(5, 0)));
    Assert.Equal(11, Enumerable.Range(0, 10).Select(_ => pool.Obtain(new Vector3(5, 0))).Append(bullet).Distinct().Count());
    Assert.Equal(11, pool.transform.childCount);
  }

  [Fact]
  public void AZombieBouncesOffWallsInfectsEnemiesAndDiesOfOldAge() {
    Play.Factory();
    // Launched left from x -14, the zombie bounces off the wall and is past -14 within 20 frames.
    var zombie = GameObject.Find("Zombies").GetComponent<Pool>().Obtain(new Vector3(-14, 0));
    zombie.SendMessage("Launch", new Vector2(-1, 0));
    Play.Run(20);
    Assert.True(zombie.transform.position.x > -14);
    Assert.NotEqual(-1, zombie.GetComponent<Speech>().chosenBubble);
    // A worker one unit ahead is infected within ten frames, adding a second zombie.
    var enemy = Place("Worker", zombie.transform.position.x + 1, 0);
    Play.Run(10);
    Assert.False(enemy.activeSelf);
    Assert.Equal(2, GameObject.FindGameObjectsWithTag("Zombie").Length);
    // A life cut to 0.1 s, five frames, ends in the damage sound and the zombie inactive again
    // under the Zombies pool.
    zombie.GetComponent<Zombie>().remainingLifeTime = 0.1f;
    Assert.Contains("sound: zombiedamage", Play.Run(10));
    Assert.False(zombie.activeSelf);
    Assert.Equal("Zombies", zombie.transform.parent.gameObject.name);
  }

  [Fact]
  public void SpeechBubblesShowAlertAndIdleLinesNearTheSpeakerAndHide() {
    Play.Factory();
    var enemy = Place("PoliceMan", 3, 1);
    Play.Run(1);
    var bubble = GameObject.FindGameObjectWithTag("canvas").transform.Cast<Transform>().Single(p => p.gameObject.activeSelf);
    // The bubble sits 45 pixels above the speaker's screen point.
    Assert.Equal(Camera.main.WorldToScreenPoint(enemy.transform.position) + new Vector3(0, 45), bubble.position);
    Assert.Single(Play.Bubbles);
    var worker = Place("Worker", 8, 0).GetComponent<EnemyBehavior>();
    // A walking worker switched to idle talks at once, adding a second bubble; 150 frames, 3 s,
    // later the first bubble is hidden.
    worker.state = PoliceManState.Walking;
    Assert.Contains("sound: workertalk", Play.Capture(() => worker.SendMessage("ChangeToIdle")).output);
    Play.Run(1);
    Assert.Equal(2, Play.Bubbles.Length);
    Play.Run(150);
    Assert.False(bubble.gameObject.activeSelf);
  }

  [Fact]
  public void TheMachineThrowsJunkThatIsPushedAndStopsOnWalls() {
    // Frames then run one by one until the machine's first junk appears, which must be between 3
    // and 10.1 s.
    Play.Factory();
    while (!Host.scene.Any(go => go.name.StartsWith("junk"))) Play.Run(1);
    var junk = Host.scene.First(go => go.name.StartsWith("junk")).GetComponent<Rigidbody2D>();
    Assert.InRange(Time.time, 3, 10.1f);
    Assert.Equal(GameObject.Find("Machine").transform.position, junk.transform.position);
    Assert.NotEqual(Vector2.zero, junk.velocity);
    // Stopped at x 1, the junk moves right the next frame; sent to x -15 it meets a wall and stops
    // within two frames.
    junk.transform.position = new Vector3(1, 0);
    junk.velocity = Vector2.zero;
    Play.Run(1);
    Assert.True(junk.velocity.x > 0);
    junk.transform.position = new Vector3(-15, 0);
    Play.Run(2);
    Assert.Equal(Vector2.zero, junk.velocity);
  }

  [Fact]
  public void TheConveyerBeltCarriesThePlayer() {
    Play.Factory(keyboard: true);
    // On the belt at (6, -4), ten frames, 0.2 s, carry the player 0.9 up, 4.5 units per second,
    // with x unchanged.
    Play.Player.transform.position = new Vector3(6, -4);
    Play.Run(10);
    Assert.Equal(6, Play.Player.transform.position.x, 3);
    Assert.Equal(-4 + 9 * 0.1f, Play.Player.transform.position.y, 3);
  }

  [Fact]
  public void ArrowsPointAtEnemiesFartherThanThree() {
    Play.Factory();
    // The police man at (0, 8) lies farther than three and gets the only active arrow, at 90
    // degrees; the worker at (2, 0) is too near.
    Place("PoliceMan", 0, 8);
    Place("Worker", 2, 0);
    Play.Run(1);
    var arrow = Host.scene.Single(go => go.name == "arrowToEnemy" && go.activeSelf);
    Assert.Equal(90, arrow.transform.eulerAngles.z, 1);
  }

  [Fact]
  public void SpaceShakesTheCamera() {
    Play.Factory();
    // Space shakes the camera off the origin; ten frames later it is back at zero.
    Play.Click(KeyCode.Space);
    Assert.NotEqual(Vector3.zero, Camera.main.transform.position);
    Play.Run(10);
    Assert.Equal(Vector3.zero, Camera.main.transform.position);
  }

  [Fact]
  public void TheGlowQuickensWithTheProgress() {
    Play.Factory();
    var glow = GameObject.FindGameObjectWithTag("ProgressReactive").GetComponent<GlowController>();
    Assert.Equal(0, glow.stressFactor);
    // One infection raises the stress factor from 0 to 1/9, the same ninths as the progress bar.
    Play.Enemies[0].SendMessage("Infect");
    Play.Run(1);
    Assert.Equal(1f / 9, glow.stressFactor, 4);
  }

  [Fact]
  public void ASpriteSizeIsItsRendererBounds() {
    // Built without the host, the sprite's size comes from its renderer bounds, so a scale of -2
    // still gives a width of 2.
    var sprite = new GameObject("sprite");
    sprite.AddComponent<SpriteRenderer>();
    sprite.transform.localScale = new Vector3(-2, 3, 1);
    Assert.Equal(new Vector2(2, 3), SizeUtils.GetSpriteSize(sprite.transform));
  }
}
