/*
 * Checks the player's controls and what follows from them: moving by mouse or keyboard, the camera
 * following within the level's corners, the dash and its cooldown, sucking an enemy into a zombie,
 * and damage up to death. Each test starts from Play.Factory and moves time only through
 * Host.Step, so every delay is a count of 0.02 s frames. Suck is shared by the two suck tests and
 * leaves the left button released but the releasing frame not yet run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests {
  [Fact]
  public void TheMouseMovesThePlayerAndTheCameraFollowsWithinTheCorners() {
    Play.Factory();
    // Play.Factory leaves the mouse at (400, 300); x 700 with the same y must move the player
    // right only.
    Host.MoveMouse(700, 300);
    Play.Run(100);
    var player = Play.Player.transform.position;
    var camera = Camera.main.transform.position;
    Assert.True(player.x > 2 && Mathf.Abs(player.y) < 0.01f);
    Assert.True(camera.x > 0 && camera.x < player.x);
    // After 300 frames the camera settles at x = 15 - 5*4/3, about 8.33, and y = -10 + 5 = -5, not
    // on the player at (14, -9).
    Play.Player.transform.position = new Vector3(14, -9);
    Play.Run(300);
    Assert.Equal(15 - 5 * 4f / 3, Camera.main.transform.position.x, 2);
    Assert.Equal(-10 + 5, Camera.main.transform.position.y, 2);
  }

  [Fact]
  public void WASDMovesAPlayerWithTheKeyboardHandler() {
    Play.Factory(keyboard: true);
    Host.Press(KeyCode.W);
    Host.Press(KeyCode.A);
    // Fifty frames of W and A are one second; the player must end above 0.5 and left of -0.5.
    Play.Run(50);
    var moved = Play.Player.transform.position;
    Assert.True(moved.y > 0.5f && moved.x < -0.5f);
    Host.Release(KeyCode.W);
    Host.Release(KeyCode.A);
    // One frame after release lets the keys settle; the next 50 frames must not move the player at
    // all.
    Play.Run(1);
    moved = Play.Player.transform.position;
    Play.Run(50);
    Assert.Equal(moved, Play.Player.transform.position);
  }

  [Fact]
  public void TheRightButtonDashesOnlyAfterTheCooldown() {
    Play.Factory();
    var motion = Play.Player.GetComponent<MotionController>();
    var dust = Play.Player.transform.FindChild("DustDashParticles").GetComponent<ParticleSystem>();
    // A right click dashes: top speed rises to 9 and the dust plays, and ten frames later speed is
    // back at 3.
    Assert.Contains("sound: dash", Play.Click(KeyCode.Mouse1));
    Assert.Equal(9, motion.metrics.maxSpeed);
    Assert.True(dust.isPlaying);
    Play.Run(10);
    Assert.Equal(3, motion.metrics.maxSpeed);
    Assert.False(dust.isPlaying);
    // A click right after is refused by the cooldown; ten more frames later the next click dashes
    // again.
    Assert.DoesNotContain("sound: dash", Play.Click(KeyCode.Mouse1));
    Play.Run(10);
    Assert.Contains("sound: dash", Play.Click(KeyCode.Mouse1));
  }

  // Places the police man beside the player and sucks him for the given time.
  static GameObject Suck(float seconds) {
    Play.Factory();
    var victim = Play.Enemy("PoliceMan");
    victim.transform.position = new Vector3(0.5f, 0);
    Play.Run(1);
    Host.Press(KeyCode.Mouse0);
    Play.Run(1);
    // The mouse rests on the sucking player for a frame, then leaves: he stays frozen.
    var onPlayer = Camera.main.WorldToScreenPoint(Play.Player.transform.position);
    Host.MoveMouse(onPlayer.x, onPlayer.y);
    Play.Run(1);
    Host.MoveMouse(700, 300);
    // The two frames already run with the button down are subtracted, so the hold lasts about
    // seconds / deltaTime frames in all; the cast truncates.
    Play.Run((int)(seconds / Time.deltaTime) - 2);
    Host.Release(KeyCode.Mouse0);
    return victim;
  }

  [Fact]
  public void ALongSuckTurnsTheVictimIntoAZombieAndHeals() {
    var victim = Suck(0.6f);
    var player = Play.Player;
    // While sucked, the victim sits 0.2 below the player, within 1e-4.
    Assert.True(Vector3.Distance(victim.transform.position + new Vector3(0, 0.2f), player.transform.position) < 1e-4f);
    Assert.True(player.transform.FindChild("BloodParticles").GetComponent<ParticleSystem>().isPlaying);
    Assert.True(victim.transform.FindChild("SuckBar").gameObject.activeSelf);
    var splatters = Host.scene.Select(go => go.GetComponent<BloodSprite>()).Where(b => b != null);
    Assert.Contains(splatters, b => b.renderer.sprite != b.sprites[0]);
    // Health set to 2 just before the releasing frame shows the heal back to 3 afterwards.
    player.GetComponent<Health>().health = 2;
    Play.Run(1);
    Assert.False(victim.activeSelf);
    var zombie = Assert.Single(GameObject.FindGameObjectsWithTag("Zombie"));
    Play.Run(10);
    // Ten frames later the new zombie is more than a unit away from the player.
    Assert.True(Vector3.Distance(zombie.transform.position, player.transform.position) > 1);
    Assert.Equal(3, player.GetComponent<Health>().health);
    Assert.Equal("StopAttack", player.GetComponent<Animator>().trigger);
  }

  [Theory]
  [InlineData(0.3f, 0)]
  [InlineData(1.2f, 2)]
  [InlineData(2.5f, 3)]
  public void TheZombieLevelGrowsWithTheSuckTimeAndAShortSuckLetsGo(float seconds, int level) {
    var victim = Suck(seconds);
    Play.Player.GetComponent<Health>().health = 3;
    Play.Run(1);
    var zombie = GameObject.FindGameObjectWithTag("Zombie");
    Assert.Equal(level == 0, victim.activeSelf);
    Assert.Equal(level, zombie == null ? 0 : zombie.GetComponent<Health>().health);
    Assert.Equal(3, Play.Player.GetComponent<Health>().health);
    // Whatever the outcome, the victim is not left frozen.
    Assert.NotEqual(MotionController.MotionState.Frozen, victim.GetComponent<MotionController>().motionState);
  }

  [Fact]
  public void DamageHurtsShakesFlashesAndShrinksTheLifeBar() {
    Play.Factory();
    var health = Play.Player.GetComponent<Health>();
    // Capture catches the sound printed by ApplyDamage itself, outside any frame.
    var output = Play.Capture(() => health.ApplyDamage(1)).output;
    Assert.Contains("sound: vampiredamage", output);
    Play.Run(3);
    Assert.NotEqual(Vector3.zero, Camera.main.transform.position);
    Assert.True(GameObject.Find("RedFlash").GetComponent<Image>().color.a > 0);
    // After one point of damage the life bar's size reads 64 by 25.
    Assert.Equal(new Vector2(64, 25), GameObject.Find("LifeBar").GetComponent<RectTransform>().sizeDelta);
    // Two more points kill: the death sound plays, and two frames later no object tagged Player is
    // found.
    Assert.Contains("sound: vampiredeath", Play.Capture(() => health.ApplyDamage(2)).output);
    Play.Run(2);
    Assert.Null(Play.Player);
    Assert.Contains("You died! [LEFT CLICK] to restart wave!", Program.VisibleTexts());
  }
}
