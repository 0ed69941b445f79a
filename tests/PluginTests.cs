/*
 * Checks the plugin against the stubbed game and engine. The static constructor loads the plugin
 * once through AddComponent, and Frames calls its non-public Update by reflection, as the engine
 * would each frame. The scene list, SaveManager, P03AnimationController and AudioController are
 * static and shared by every test. So each test that sets an act flag or creates scene objects
 * resets the flag and destroys those objects before it ends, keeping later tests on a clean act
 * and scene.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using DiskCardGame;
using MyFirstPlugin;
using UnityEngine;
using Xunit;
using Face = DiskCardGame.P03AnimationController.Face;

// One class: the scene, the save file and the AudioController are shared, and the plugin loads once a run.
public class PluginTests
{
	/// <summary>
	/// Kept so that Frames calls Update on the same instance the loader created.
	/// </summary>
	private static readonly Plugin plugin;

	// Loads the plugin as the loader does, with a clip numbered past a gap beside the real ones.
	static PluginTests()
	{
		string sounds = Path.Combine(Path.GetDirectoryName(typeof(Plugin).Assembly.Location), "Sounds");
		// The overwrite flag keeps a copy left over from an interrupted run from throwing. With
		// ScrybeSound1, ScrybeSound2 and this copy as ScrybeSound4, the first test expects only
		// the clips numbered 1 and 2.
		File.Copy(Path.Combine(sounds, "ScrybeSound1.wav"), Path.Combine(sounds, "ScrybeSound4.wav"), true);
		plugin = new GameObject("Loader").AddComponent<Plugin>();
		// The copy is only needed while Awake runs, so it is removed straight after loading.
		File.Delete(Path.Combine(sounds, "ScrybeSound4.wav"));
	}

	private static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			typeof(Plugin).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
		}
	}

	[Fact]
	public void LoadsPictureAndNumberedSoundsUpToTheFirstGap()
	{
		// The picture file is 8 by 4, and the sprite's rect is expected to cover the whole
		// texture.
		Assert.Equal((8, 4, FilterMode.Point), (Plugin.raccoon.width, Plugin.raccoon.height, Plugin.raccoon.filterMode));
		Assert.Same(Plugin.raccoon, Plugin.raccoonSprite.texture);
		Assert.Equal(new Rect(0f, 0f, 8f, 4f), Plugin.raccoonSprite.rect);
		Assert.Equal(new[] { "ScrybeSound1", "ScrybeSound2" }, Plugin.addedSfx.Select(clip => clip.name));
	}

	[Fact]
	public void Act1HidesTheHeadBehindOnePlane()
	{
		SaveManager.SaveFile.IsPart1 = true;
		GameObject head = new GameObject("Head");
		Frames(2);
		GameObject plane = GameObject.Find("ImagePlane");
		Assert.False(head.activeSelf);
		Assert.Equal(new Vector3(0f, 7.75f, 7f), plane.transform.position);
		Assert.Equal(new Vector3(-0.6f, 0.8f, -0.6f), plane.transform.localScale);
		Assert.Equal(Quaternion.Euler(-90f, 0f, 0f), plane.transform.rotation);
		Assert.Same(Plugin.raccoon, plane.GetComponent<Renderer>().material.mainTexture);
		// The stub's Destroy removes the plane from the scene at once, so Find gives null here and
		// later tests start without it.
		Object.Destroy(plane);
		Assert.Null(GameObject.Find("ImagePlane"));
		Object.Destroy(head);
		SaveManager.SaveFile.IsPart1 = false;
	}

	[Fact]
	public void OtherActsMoveTheBodyAwayAndShowThePlane()
	{
		// No act flag is set here, so this test relies on the others resetting IsPart1 and
		// IsPart3.
		GameObject body = new GameObject("GrimoraAnimController");
		Frames(2);
		Assert.Equal(new Vector3(0f, -100f, 0f), body.transform.position);
		Assert.True(body.activeSelf);
		GameObject plane = GameObject.Find("ImagePlane");
		Assert.NotNull(plane);
		Object.Destroy(plane);
		Object.Destroy(body);
	}

	[Fact]
	public void Act3ReplacesListedFacesOnly()
	{
		SaveManager.SaveFile.IsPart3 = true;
		P03AnimationController p03 = P03AnimationController.Instance;
		p03.SwitchToFace(Face.Angry, true, true);
		Frames(1);
		// After one frame, Angry is expected to have become NeutralDark. Since SwitchToFace
		// returns the same object for a face each time, the next call reads the object the plugin
		// changed.
		Assert.Equal(Face.NeutralDark, p03.CurrentFace);
		Assert.Same(Plugin.raccoonSprite, p03.SwitchToFace(Face.NeutralDark, true, true).GetComponent<SpriteRenderer>().sprite);
		GameObject happy = p03.SwitchToFace(Face.Happy, true, true);
		Frames(1);
		Assert.Equal(Face.Happy, p03.CurrentFace);
		// Happy is not replaced, so its sprite stays null.
		Assert.Null(happy.GetComponent<SpriteRenderer>().sprite);
		SaveManager.SaveFile.IsPart3 = false;
	}

	[Fact]
	public void VoicesPlayTheCustomClipsForTheCoveredSpeakersOnly()
	{
		// For these prefixes the line before is expected to be faded to 0, the new clip's reverb
		// mix to be 0, and its clip to come from the plugin's loaded sounds.
		foreach (string prefix in new[] { "", "p03", "grimora" })
		{
			AudioSource before = new AudioSource();
			TextDisplayer displayer = new TextDisplayer { voiceSoundIdPrefix = prefix, currentAudio = before };
			displayer.PlayVoiceSound(Emotion.Curious);
			Assert.Equal((0f, 0f), (before.volume, displayer.currentAudio.reverbZoneMix));
			Assert.Contains(displayer.currentAudio.clip, Plugin.addedSfx);
		}
		// Neutral maps to the calm clip. Each trader line must get exactly the clip added here, so
		// the trader is left to the game's own voices.
		foreach ((Emotion emotion, string voice) in new[] { (Emotion.Neutral, "calm"), (Emotion.Laughing, "laughing"), (Emotion.Frustrated, "frustrated"), (Emotion.Curious, "curious") })
		{
			AudioClip own = new AudioClip { name = "tradervoice_" + voice };
			AudioController.Instance.SFX.Add(own);
			TextDisplayer trader = new TextDisplayer { voiceSoundIdPrefix = "trader" };
			trader.PlayVoiceSound(emotion);
			Assert.Same(own, trader.currentAudio.clip);
		}
	}

	[Fact]
	public void LoopLookupsRegisterEachClipOnce()
	{
		AudioController audio = AudioController.Instance;
		// Cleared first so that loops registered by earlier calls don't count. Two lookups must
		// still leave each plugin clip in the list once, in order.
		audio.Loops.Clear();
		audio.GetLoopSource(0);
		audio.GetLoopSource(0);
		Assert.Equal(Plugin.addedSfx, audio.Loops);
		audio.Loops.Clear();
		// Looking up a loop by name gives the plugin's own clip, and a repeated lookup adds
		// nothing.
		Assert.Same(Plugin.addedSfx[0], audio.GetLoop("ScrybeSound1"));
		audio.GetLoop("ScrybeSound1");
		Assert.Equal(Plugin.addedSfx, audio.Loops);
	}
}
