using System;
using System.IO;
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
    var output = new StringWriter();
    Console.SetOut(output);
    for (int i = 0; i < 20; i++) sounds.Play("shot");
    Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
    Assert.Contains("sound: shot 1", output.ToString());
    Assert.Contains("sound: shot gun 2", output.ToString());
    Assert.DoesNotContain("bite", output.ToString());
    Assert.Equal("bite 1", sounds.AnyClip("bite").name);
  }

  [Fact]
  public void AClipWithoutABlankOrAnUnknownCategoryThrows() {
    var error = new StringWriter();
    Console.SetError(error);
    Sounds("siren");
    Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
    Assert.Contains("UnityException: sound file \"siren\" should have a category", error.ToString());
    Assert.Throws<UnityException>(() => Sounds("siren 1").Play("shot"));
  }
}
