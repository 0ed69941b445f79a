// Plays the loader's and the game's part, so that each of the plugin's jobs runs here.
using System;
using System.Reflection;
using DiskCardGame;
using MyFirstPlugin;
using UnityEngine;
using Face = DiskCardGame.P03AnimationController.Face;

// The loader adds the plugin to a GameObject, which runs its Awake.
Plugin plugin = new GameObject("Loader").AddComponent<Plugin>();
Console.WriteLine($"Picture {Plugin.raccoon.width}x{Plugin.raccoon.height}, {Plugin.addedSfx.Count} clips loaded");

// The engine finds Update by its name and calls it each frame.
void Frames(int count)
{
	for (int i = 0; i < count; i++)
	{
		typeof(Plugin).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
	}
}

SaveManager.SaveFile.IsPart1 = true;
GameObject head = new GameObject("Head");
Frames(3);
GameObject plane = GameObject.Find("ImagePlane");
Transform t = plane.transform;
Console.WriteLine($"Act 1: Head active {head.activeSelf}; plane at {t.position}, scale {t.localScale}, rotation {t.rotation}, shows the picture {plane.GetComponent<Renderer>().material.mainTexture == Plugin.raccoon}");

// A change of scene, then another act.
UnityEngine.Object.Destroy(plane);
SaveManager.SaveFile.IsPart1 = false;
GameObject body = new GameObject("GrimoraAnimController");
Frames(3);
Console.WriteLine($"Other act: body at {body.transform.position}, active {body.activeSelf}; plane back {GameObject.Find("ImagePlane") != null}");

SaveManager.SaveFile.IsPart3 = true;
P03AnimationController p03 = P03AnimationController.Instance;
foreach (Face face in new[] { Face.Angry, Face.Happy })
{
	p03.SwitchToFace(face, true, true);
	Frames(1);
	Console.WriteLine($"Act 3: {face} turned to {p03.CurrentFace}, sprite is the picture {p03.SwitchToFace(p03.CurrentFace, false, true).GetComponent<SpriteRenderer>().sprite == Plugin.raccoonSprite}");
}

// The game holds its own voice for one other speaker.
AudioController audio = AudioController.Instance;
audio.SFX.Add(new AudioClip { name = "tradervoice_curious" });
AudioSource before = new AudioSource();
foreach ((string prefix, Emotion emotion) in new[] { ("", Emotion.Neutral), ("p03", Emotion.Laughing), ("grimora", Emotion.Frustrated), ("trader", Emotion.Curious) })
{
	TextDisplayer line = new TextDisplayer { voiceSoundIdPrefix = prefix, currentAudio = before };
	line.PlayVoiceSound(emotion);
	Console.WriteLine($"Line by '{prefix}': clip {line.currentAudio?.clip.name ?? "none"}, reverb mix {line.currentAudio?.reverbZoneMix}; line before faded to {before.volume}");
	before = line.currentAudio ?? new AudioSource();
}

audio.GetLoop("ScrybeSound1");
audio.GetLoopSource(0);
Console.WriteLine($"Game holds {audio.Loops.Count} loops and {audio.SFX.Count} SFX");
