/*
 * Builds the audio components on new GameObjects, moves the engine clock, and checks what each
 * AudioSource recorded in its played list: clip names, their order and volumes. Engine.Step runs
 * one frame before the methods under test are called. Engine.Run advances a span of seconds, so
 * fades and clip lengths (set through the Clip helper) can run their course. Each test begins with
 * World.Restart and ends by checking World.Errors or the log for error lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AudioTests
{
	/// <summary>
	/// Length defaults to one second, which is the span the timed checks below count on, for
	/// example a queued player's first clip ending before the 1.1 s mark.
	/// </summary>
	static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }

	/// <summary>
	/// Names run name0, name1 and so on, so tests can match a set by prefix; a count of zero gives
	/// an empty array.
	/// </summary>
	static AudioClip[] Clips(string name, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
			clips[i] = Clip(name + i);
		return clips;
	}

	static AudioSource Source(string name) { return new GameObject(name).AddComponent<AudioSource>(); }

	/// <summary>
	/// Needs at least one played sound, since the index Count - 1 is -1 on an empty list.
	/// </summary>
	static AudioSource.Sound Last(AudioSource s) { return s.played[s.played.Count - 1]; }

	// An AudioManager as the game scene holds it, with its four sources and clips.
	static AudioManager MakeAudioManager()
	{
		new GameObject("Pause").AddComponent<GamePauseManager>();
		AudioManager a = new GameObject("Audio").AddComponent<AudioManager>();
		a.bgmAudioSource = Source("bgm");
		a.roseFillAudioSource = Source("roseFill");
		a.altSFXAudioSource = Source("alt");
		a.minokingAudioSource = Source("mino");
		a.bullHit = Clips("hit", 2);
		a.bullDeath = Clips("death", 3);
		a.rosePickUpSFX = Clips("rose", 2);
		a.audienceCheerSFX = Clips("cheer", 1);
		a.mainBGM = Clip("main");
		a.winBGM = Clip("win");
		a.failBGM = Clip("fail");
		a.bullImpact = Clip("impact");
		a.audienceLoseSFX = Clip("lose");
		a.ole1SFX = Clip("ole1");
		a.ole2SFX = Clip("ole2");
		a.ole3SFX = Clip("ole3");
		a.bossBGM_Intro = Clip("intro", 2f);
		a.bossBGM_Main = Clip("bossMain", 5f);
		// One second of fade, so half way through the fade test's first half second the volume
		// should stand near half its start.
		a.bgmFadeTime = 1f;
		return a;
	}

	static SFXManager MakeSfxManager()
	{
		SFXManager m = new GameObject("SFX").AddComponent<SFXManager>();
		m.clips = new AudioClip[] { Clip("a", 1f), Clip("b", 2f) };
		return m;
	}

	[Fact]
	public void AudioManagerPlaysEachEffectOnItsSource()
	{
		World.Restart();
		AudioManager a = MakeAudioManager();
		Engine.Step();

		// Rose pickups go to the alt source at half volume, while the ole cries below go to the
		// BGM source, one clip per level 1 to 3.
		a.PlayRosePickUpSFX();
		Assert.StartsWith("rose", Last(a.altSFXAudioSource).clip.name);
		Assert.Equal(0.5f, Last(a.altSFXAudioSource).volume);
		for (int level = 1; level <= 3; level++)
		{
			a.PlayOleSFX(level);
			Assert.Equal("ole" + level, Last(a.bgmAudioSource).clip.name);
		}
		// A bull death may play from either the hit set or the death set, so only the prefix is
		// checked.
		a.PlayBullDeath();
		Assert.Matches("^(hit|death)", Last(a.altSFXAudioSource).clip.name);

		// The BGM fades from 0.6 over bgmFadeTime, then after half a second the boss intro plays once and
		// the boss main loop follows it.
		a.bgmAudioSource.clip = a.mainBGM;
		a.bgmAudioSource.volume = 0.6f;
		a.bgmAudioSource.Play();
		// Starting from 0.6, a one second fade is expected near 0.3 after 0.5 s, hence the 0.25 to
		// 0.35 range.
		a.FadeOutBGM();
		Engine.Run(0.5f);
		Assert.InRange(a.bgmAudioSource.volume, 0.25f, 0.35f);
		Engine.Run(0.6f);
		Assert.Equal(0f, a.bgmAudioSource.volume);
		Assert.Equal("main", Last(a.bgmAudioSource).clip.name);
		// At 1.6 s, half a second after the fade ended, the intro starts once, not looping, with
		// the volume back at 0.6.
		Engine.Run(0.5f);
		Assert.Equal("intro", Last(a.bgmAudioSource).clip.name);
		Assert.False(a.bgmAudioSource.loop);
		Assert.Equal(0.6f, a.bgmAudioSource.volume);
		// The intro clip is 2 s long, so by 3.6 s the looping boss main has taken over; ten more
		// seconds, twice its 5 s length, show the loop keeps it playing.
		Engine.Run(2f);
		Assert.Equal("bossMain", Last(a.bgmAudioSource).clip.name);
		Assert.True(a.bgmAudioSource.loop);
		Engine.Run(10f);
		Assert.True(a.bgmAudioSource.isPlaying);

		// Winning stops the BGM source and plays the win clip on the alt source instead.
		a.PlayWinBGM();
		Assert.False(a.bgmAudioSource.isPlaying);
		Assert.Equal("win", Last(a.altSFXAudioSource).clip.name);
		a.PlayFailSFX();
		// The last three alt sounds must be impact, fail and lose, in that order.
		Assert.Equal(new[] { "impact", "fail", "lose" },
			a.altSFXAudioSource.played.Skip(a.altSFXAudioSource.played.Count - 3).Select(s => s.clip.name));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void BullDeathNeverRepeatsTheLastClipOfItsSet()
	{
		World.Restart();
		AudioManager a = MakeAudioManager();
		// With only two death clips, never repeating the last one means the set must alternate.
		a.bullDeath = Clips("death", 2);
		Engine.Step();
		for (int i = 0; i < 200; i++)
			a.PlayBullDeath();
		foreach (string set in new[] { "hit", "death" })
		{
			List<string> names = a.altSFXAudioSource.played.Select(s => s.clip.name).Where(n => n.StartsWith(set)).ToList();
			// Over 200 calls each set must be picked more than 20 times, so both sets are checked
			// and the no-repeat rule is tested on real runs.
			Assert.True(names.Count > 20);
			for (int i = 1; i < names.Count; i++)
				Assert.NotEqual(names[i - 1], names[i]);
		}
	}

	// The host prints a sound played while muted marked, and the click of a button that loads a scene.
	[Fact]
	public void TheHostMarksMutedSoundsAndHearsTheClickThatLoadsAScene()
	{
		World.Restart();
		Scenes.Start();
		// The host prints this line for each sound played; a muted one carries a " (muted)"
		// suffix.
		string click = "sound ButtonClick on SFXManager";
		Assert.Contains(click + " (muted)", Commands.Run("click MuteButton"));
		// The click that loads a scene is still printed, and the game scene is then the loaded
		// level.
		Assert.Contains(click + " (muted)", Commands.Run("click PlayButton"));
		Assert.Equal("GameScene", Application.loadedLevelName);
		Commands.Run("load FrontScene");
		// Matching the newline straight after the line proves there is no muted suffix once
		// unmuted.
		Assert.Contains(click + System.Environment.NewLine, Commands.Run("click UnmuteButton"));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void SfxManagerPlaysOneShotsAndMakesPlayers()
	{
		World.Restart();
		// An empty second scene to load later, so persistence across a scene change can be
		// checked.
		Engine.RegisterScene("Other", 0, delegate { });
		SFXManager m = MakeSfxManager();
		AudioSource source = m.GetComponent<AudioSource>();
		// Adding the manager alone is expected to give an AudioSource on its object and an
		// AudioListener somewhere in the world.
		Assert.NotNull(Object.FindObjectOfType<AudioListener>());

		SFXManager.PlayOneShot("b", 0.5f);
		Assert.Equal("b", Last(source).clip.name);
		Assert.Equal(0.5f, Last(source).volume);
		// An unknown name plays nothing and writes an error line to the log instead.
		SFXManager.PlayOneShot("nothing");
		Assert.Contains("ERROR: [AudioManager] No SFX Found: nothing", World.Log);

		// A looping player keeps playing; one with a queued clip hands over to a new player for it.
		AudioPlayer loop = SFXManager.MakePlayer("a").SetVolume(0.5f).SetLoop(true).Play();
		// The queued player's one second clip ends at 1 s, so by 1.1 s it is expected to be
		// destroyed and a new player to be playing clip b.
		AudioPlayer queued = SFXManager.MakePlayer("a").SetNextClip("b").Play();
		// Clip b lasts 2 s, so this player is gone by the 2.1 s check below but not at 1.1 s.
		AudioPlayer once = SFXManager.MakePlayer(m.clips[1]).SetDestroyOnComplete(true).Play();
		AudioPlayer kept = SFXManager.MakePlayer("a");
		// Cancelling the delayed destroy keeps this player through both runs, until the scene load
		// below.
		kept.StopAndDestroy(0.5f);
		kept.CancelDestroy();
		Assert.Equal(0.5f, loop.source.volume);
		Engine.Run(1.1f);
		Assert.True(loop.isPlaying);
		// A destroyed component compares equal to null here, which is how the tests see that a
		// player was removed.
		Assert.True(queued == null);
		// Exactly one playing player other than the loop and the long clip must exist; it is the
		// one created for the queued clip, at full volume.
		AudioPlayer next = Engine.AllObjects.Select(o => o.GetComponent<AudioPlayer>()).Where(p => p != null).Single(p => p.isPlaying && p != loop && p != once);
		Assert.Equal("b", next.source.clip.name);
		Assert.Equal(1f, next.source.volume);
		Engine.Run(1f);
		Assert.True(once == null);
		Assert.True(kept != null);

		// Persisting keeps the looping player alive and playing through the scene load, while the
		// unpersisted kept player is destroyed by it.
		loop.Persist();
		Engine.LoadScene("Other");
		Assert.True(loop != null && loop.isPlaying);
		Assert.True(kept == null);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void PlayerVolumeIsTheVolumeTimesTheMultiplierThroughAFade()
	{
		World.Restart();
		MakeSfxManager();
		// A multiplier of 0.5 halves every volume the player is given, as the checks below work
		// out.
		AudioPlayer p = SFXManager.MakePlayer("a").SetVolumeMultiplier(0.5f);
		Engine.Step();
		// Fading to 0.8 with the 0.5 multiplier aims at 0.4; half way through the 1 s fade the
		// test expects about 0.2.
		p.FadeIn(0.8f, 1f, true);
		Assert.Equal(1, p.fadingDirection);
		Engine.Run(0.5f);
		Assert.InRange(p.source.volume, 0.15f, 0.25f);
		Engine.Run(0.6f);
		// At 1.1 s the fade is over: 0.8 × 0.5 = 0.4 to four places, and the fading direction is
		// back to 0.
		Assert.Equal(0.4f, p.source.volume, 4);
		Assert.Equal(0, p.fadingDirection);
		// Setting volume 1 applies the multiplier at once: 1 × 0.5 = 0.5.
		p.SetVolume(1f);
		Assert.Equal(0.5f, p.source.volume);

		// This fade out ends with the player stopped but not destroyed, since Resume can play it
		// again.
		p.FadeOut(0.5f, false, true);
		Assert.Equal(-1, p.fadingDirection);
		Engine.Run(0.6f);
		Assert.Equal(0f, p.source.volume);
		Assert.False(p.isPlaying);
		p.Resume();
		Assert.True(p.isPlaying);
		p.FadeIn(1f, 1f);
		Engine.Run(0.5f);
		// The fade in had reached about 1 × 0.5 × 0.5 = 0.25; fading out over 0.5 s from there,
		// 0.1 s later leaves about 0.25 × 0.8 = 0.2, so a fade out starts from the current volume.
		p.FadeOut(0.5f, false);
		Engine.Run(0.1f);
		Assert.InRange(p.source.volume, 0.15f, 0.25f);
		// With the default arguments a fade out ends by destroying the player, so it compares
		// equal to null after 0.3 s.
		p.FadeOut(0.2f);
		Engine.Run(0.3f);
		Assert.True(p == null);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void BgmStepAndButtonClickSounds()
	{
		World.Restart();
		GameObject bgmObject = new GameObject("BGM");
		AudioSource bgmSource = bgmObject.AddComponent<AudioSource>();
		BGMManager bgm = bgmObject.AddComponent<BGMManager>();
		bgm.audioClips = Clips("song", 2);
		bgm.bgmTextDisplay = new GameObject("label").AddComponent<Text>();

		StepSFX step = new GameObject("Step").AddComponent<StepSFX>();
		step.stepSFX1 = Clip("s1");
		step.stepSFX2 = Clip("s2");
		step.stepSFX3 = Clip("s3");

		// The first frame already shows the first song on the label; each IncrementBGM moves on
		// one song and wraps from the last back to the first.
		Engine.Step();

		Assert.Equal("Current BGM: song0", bgm.bgmTextDisplay.text);
		bgm.IncrementBGM();
		Assert.Equal("Current BGM: song1", bgm.bgmTextDisplay.text);
		Assert.Equal("song1", Last(bgmSource).clip.name);
		bgm.IncrementBGM();
		Assert.Equal("song0", Last(bgmSource).clip.name);

		// Thirty random picks are enough for the test to expect all three step clips to be heard.
		for (int i = 0; i < 30; i++)
			step.PlayRandomClip();
		Assert.Equal(new[] { "s1", "s2", "s3" }, step.GetComponent<AudioSource>().played.Select(s => s.clip.name).Distinct().OrderBy(n => n));

		Assert.DoesNotContain(World.Log, l => l.StartsWith("ERROR"));
	}
}
