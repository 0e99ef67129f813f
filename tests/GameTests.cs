/*
 * Drives the Factory level through whole games: each test rebuilds it with Play.Factory, steps
 * frames and checks the visible texts, the level's objects and the player's health between waves.
 * ClearWave returns what its frames and the Infect calls printed, so a test can look for sounds
 * such as the siren.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
  // Turns every enemy on screen into a zombie, as a zombie's bite does, once the wave's parts have spawned.
  static string ClearWave() {
    // 110 frames are 2.2 s of play time; the Infect calls then run outside any frame, so Capture
    // is what keeps their sounds.
    Play.Run(110);
    var sounds = Play.Capture(() => { foreach (var enemy in Play.Enemies) enemy.SendMessage("Infect"); }).output;
    return sounds + Play.Run(1);
  }

  [Fact]
  public void TheSplashTurnsToTheControlsAndAClickStartsTheFactory() {
    Play.Factory();
    // Host.Load swaps the scene to level 0 at once, not at the end of a frame as
    // Application.LoadLevel does.
    Host.Load(0);
    Play.Run(100);
    var splash = GameObject.Find("Splash").GetComponent<Animator>();
    Assert.Null(splash.trigger);
    // The trigger is still null after 100 frames and set after the 101st, which pins the frame of
    // the change.
    Play.Run(1);
    Assert.Equal("ToControls", splash.trigger);
    // Click holds the button for a frame and runs one more after release; the level asked for
    // loads at the end of a frame, so it is Factory when Click returns.
    Play.Click(KeyCode.Mouse0);
    Assert.Equal("Factory", Application.loadedLevelName);
    Assert.NotNull(GameObject.Find("Game"));
  }

  [Fact]
  public void WavesFollowEachOtherUntilTheWin() {
    Play.Factory();
    Assert.Contains("Night shift. Go bite them!", Program.VisibleTexts());
    var light = GameObject.FindGameObjectWithTag("Light").GetComponent<SpriteRenderer>();
    Assert.Equal(Color.white, light.color);
    Assert.Contains("sound: siren", ClearWave());
    Assert.Contains("The police are on to you!", Program.VisibleTexts());
    // The progress bar's x scale reads 3/9 after one cleared wave, compared to three decimals.
    Assert.Equal(3f / 9, GameObject.Find("progress").transform.localScale.x, 3);
    ClearWave();
    Assert.Contains("Last wave: everybody at once!", Program.VisibleTexts());
    Assert.Equal(Color.red, light.color);
    ClearWave();
    Assert.Contains("You cleared all waves! Not bad! [LEFT CLICK] to restart the game!", Program.VisibleTexts());
    Play.Click(KeyCode.Mouse0);
    Assert.Contains("Night shift. Go bite them!", Program.VisibleTexts());
  }

  [Fact]
  public void ADeathRestartsTheSameWave() {
    Play.Factory();
    ClearWave();
    // Three points of damage kill the player; after two frames the click restarts the same wave
    // with health back at 3.
    Play.Player.GetComponent<Health>().ApplyDamage(3);
    Play.Run(2);
    Play.Click(KeyCode.Mouse0);
    Assert.Contains("The police are on to you!", Program.VisibleTexts());
    Assert.Equal(3, Play.Player.GetComponent<Health>().health);
  }
}
