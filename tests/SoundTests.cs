/*
 * Checks that SoundController groups clips registered under Audio/Sounds by their first word and
 * prints the one it plays as a sound line. Sounds resets the host, registers clips of length 1 and
 * steps a frame so Start runs.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SoundTests {
  static SoundController Sounds(params string[] clips) {
    Host.Reset();
    foreach (var clip in clips) Host.Asset(new AudioClip { name = clip, length = 1 }, "Audio/Sounds/" + clip);
    var sounds = new GameObject("SoundController").AddComponent<SoundController>();
    Host.Step();
    return sounds;
  }

  [Fact]
  public void PlaysAClipOfTheCategoryBeforeTheFirstBlank() {
    var sounds = Sounds("shot 1", "shot gun 2", "bite 1");
    // Twenty plays give both shot clips a chance to print; "shot gun 2" still counts as shot.
    var (output, _) = Play.Capture(() => { for (int i = 0; i < 20; i++) sounds.Play("shot"); });
    Assert.Contains("sound: shot 1", output);
    Assert.Contains("sound: shot gun 2", output);
    Assert.DoesNotContain("bite", output);
  }

  [Fact]
  public void AClipWithoutABlankOrAnUnknownCategoryThrows() {
    // Host.Safe writes the error thrown in Start to the console, so it is captured; Play on an
    // unknown category throws straight to the caller.
    var (_, error) = Play.Capture(() => Sounds("siren"));
    Assert.Contains("UnityException: sound file \"siren\" should have a category", error);
    Assert.Throws<UnityException>(() => Sounds("siren 1").Play("shot"));
  }
}
