/*
 * Replaces the game's on-screen hosts with a loaded image and their voice lines with loaded WAV
 * clips. Awake applies the Harmony patches, reads the image from the "Artwork" folder beside the
 * plugin assembly and starts one loading coroutine per numbered sound file. Update polls every
 * frame: in part 1 it hides "Head", otherwise it moves "GrimoraAnimController" away, and in either
 * case it builds an "ImagePlane"; in part 3 it also puts the image on P03's face. The Harmony
 * prefixes add the loaded clips to AudioController's SFX and Loops lists before lookups, and the
 * PlayVoiceSound prefix replaces that method, choosing a random "ScrybeSound" clip for some voice
 * prefixes.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using DiskCardGame; // The actual game
using HarmonyLib; // For patching and adding mid-game information
using UnityEngine; // Core engine
using UnityEngine.Events;
using System.Linq;
using System;
using System.Reflection;
using System.IO;

namespace MyFirstPlugin
{
	[BepInPlugin("org.rowan.inscryption.leshy_gone", "Leshy gone", PluginVersion)]
	public class Plugin : BaseUnityPlugin
	{

		private void Awake()
		{
			Logger.LogInfo("Loaded leshy gone mod! - Made by Rowan");

			Log = this.Logger;

			Harmony harmony = new("org.rowan.inscryption.leshy_gone");
			harmony.PatchAll();

			// The texture is kept in a static field because CreateRaccoonImage and the P03 face
			// sprite both reuse it; the sprite covers the whole texture with a centred pivot.
			raccoon = GetTexture("ScrybeImage.png");
			raccoonSprite = Sprite.Create(raccoon, new Rect(0.0f, 0.0f, raccoon.width, raccoon.height), new Vector2(0.5f,0.5f));

			bool endSound = false;
			int soundNumber = 0;

			// Probes ScrybeSound1.wav, ScrybeSound2.wav and so on, stopping at the first missing
			// number, so with files 1, 2 and 4 only 1 and 2 load. Loading is asynchronous, so
			// addedSfx fills during later frames.
			while (!endSound)
			{
				soundNumber += 1;
				string filePath = Path.Combine(Path.GetDirectoryName(this.Info.Location), "Sounds/", "ScrybeSound" + soundNumber + ".wav");
				if (File.Exists(filePath))                    
				{
					StartCoroutine(LoadSoundCoroutine(filePath, "ScrybeSound" + soundNumber));
				}
				else
				{
					endSound = true;
				}
			}
		}

		private void Update()
		{
			// The "ImagePlane" lookup is the guard that keeps a new plane from being built every
			// frame while one already exists.
			if (SaveManager.SaveFile.IsPart1)
			{
				// Physical Leshy skull
				GameObject phys = GameObject.Find("Head");
				if (phys != null)
				{
					if (GameObject.Find("ImagePlane") == null)
					{
						phys.SetActive(false);
						CreateRaccoonImage();
					}
				}
			}
			else
			{
				// Grimora body
				GameObject anim = GameObject.Find("GrimoraAnimController");
				if (anim != null)
				{
					if (GameObject.Find("ImagePlane") == null)
					{
						// The controller object stays active and is only moved far below the
						// scene.
						anim.transform.position = new Vector3(0f, -100f, 0f);
						CreateRaccoonImage();
					}
				}
			}

			if (SaveManager.SaveFile.IsPart3)
			{
				// NeutralDark is skipped and is not in P03ReplacedFaces, so the sprite is swapped
				// only while P03 shows one of the listed faces.
				if (P03AnimationController.Instance.CurrentFace != P03AnimationController.Face.NeutralDark)
				{
					if (P03ReplacedFaces.Contains(P03AnimationController.Instance.CurrentFace))
					{
						GameObject p03Face = P03AnimationController.Instance.SwitchToFace(P03AnimationController.Face.NeutralDark, true, true);
						SpriteRenderer renderer = p03Face.GetComponent<SpriteRenderer>();
						renderer.sprite = raccoonSprite;
					}
				}
			}
		}

		public static void CreateRaccoonImage()
		{
			GameObject imagePlane = GameObject.CreatePrimitive(PrimitiveType.Plane);

			imagePlane.name = "ImagePlane";

			imagePlane.transform.position = new Vector3(0f, 7.75f, 7f);

			// Negative X and Z scale mirror the plane, and the -90 degree X rotation tilts the
			// flat plane primitive upright.
			imagePlane.transform.localScale = new Vector3(-0.6f, 0.8f, -0.6f);
			imagePlane.transform.rotation = Quaternion.Euler(-90f, imagePlane.transform.rotation.y, imagePlane.transform.rotation.z);

			Material newMaterial = new Material(Shader.Find("Diffuse"));
			newMaterial.mainTexture = raccoon;

			imagePlane.GetComponent<Renderer>().material = newMaterial;
		}

		public Texture2D GetTexture(string path)
		{
			byte[] fileData = File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(this.Info.Location), "Artwork/", path));

			// The 2x2 size is only initial, because LoadImage resizes the texture to the decoded
			// image; point filtering keeps pixel edges sharp.
			Texture2D texture = new Texture2D(2, 2);
			texture.LoadImage(fileData);
			texture.filterMode = FilterMode.Point;

			return texture;
		}

		/// <summary>
		/// The clip is named "ScrybeSoundN" so that id lookups in AudioController can find it once
		/// the prefixes below have merged it in.
		/// </summary>
		private System.Collections.IEnumerator LoadSoundCoroutine(string path, string clipName)
		{
			using WWW www = new WWW(path);
			yield return www;

			var audioclip = www.GetAudioClip(false, false);
			audioclip.name = clipName;

			addedSfx.Add(audioclip);
		}

		internal static ManualLogSource Log;

		private const string PluginVersion = "1.0.0";

		public static string Directory;

		public static AssetBundle assetBundle;

		public static List<AudioClip> addedSfx = new List<AudioClip>();

		public static Texture2D raccoon;
		public static Sprite raccoonSprite;

		public static List<P03AnimationController.Face> P03ReplacedFaces = new List<P03AnimationController.Face>
		{
			P03AnimationController.Face.Angry,
			P03AnimationController.Face.Quizzical,
			P03AnimationController.Face.Talking,
			P03AnimationController.Face.Narrow,
			P03AnimationController.Face.Scared,
			P03AnimationController.Face.Neutral,
			P03AnimationController.Face.Stricken,
			P03AnimationController.Face.Wonder,
			P03AnimationController.Face.Worried,
			P03AnimationController.Face.LookDown,
			P03AnimationController.Face.TalkingAlt,
			P03AnimationController.Face.Evil01,
			P03AnimationController.Face.Evil03,
			P03AnimationController.Face.Evil05,
			P03AnimationController.Face.Evil04,
			P03AnimationController.Face.Evil18,
			P03AnimationController.Face.Evil19,
			P03AnimationController.Face.Evil20,
			P03AnimationController.Face.Evil21, 
			P03AnimationController.Face.Evil14,
			P03AnimationController.Face.Evil15,
			P03AnimationController.Face.Evil06,
			P03AnimationController.Face.Evil02, 
			P03AnimationController.Face.Evil22, 
			P03AnimationController.Face.Evil10,
			P03AnimationController.Face.TalkingDark,
			P03AnimationController.Face.Evil09
		};

        internal class Tools
		{
			private static Assembly _assembly;
			public static Assembly CurrentAssembly => _assembly ?? (_assembly = Assembly.GetExecutingAssembly());
		}
	}

	[HarmonyPatch]
	public class patches
	{
		[HarmonyPatch(typeof(AudioController), "GetAudioClip")]
		[HarmonyPrefix]
		public static void AddAudios(AudioController __instance, string soundId)
		{
			// Runs before each GetAudioClip call; the Contains filter stops duplicates, so each
			// call adds only clips that have finished loading since earlier calls.
			__instance.SFX.AddRange(Plugin.addedSfx.Where(x => !__instance.SFX.Contains(x)));
		}

		[HarmonyPatch(typeof(AudioController), "GetLoopSource")]
		[HarmonyPrefix]
		public static void AddLoops(AudioController __instance)
		{
			// Same merge as for SFX, so loaded clips can also be found as loops.
			__instance.Loops.AddRange(Plugin.addedSfx.Where(x => !__instance.Loops.Contains(x)));
		}

		[HarmonyPatch(typeof(AudioController), "GetLoop")]
		[HarmonyPrefix]
		public static void AddLoops2(AudioController __instance, ref string loopName)
		{
			__instance.Loops.AddRange(Plugin.addedSfx.Where(x => !__instance.Loops.Contains(x)));
		}

		[HarmonyPatch(typeof(TextDisplayer), "PlayVoiceSound")]
		[HarmonyPrefix]
		public static bool PlayVoiceSound_Prefix(ref TextDisplayer __instance, ref Emotion emotion)
		{
			// Fades out the previous voice clip before a new one starts.
			if (__instance.currentAudio != null)
			{
				AudioController.Instance.FadeSourceVolume(__instance.currentAudio, 0f, 0.15f, true);				
			}
			// Any emotion other than the three handled below keeps "voice_calm".
			string eventName = "voice_calm";
			switch (emotion)
			{
				case Emotion.Laughing:
					eventName = "voice_laughing";
					break;
				case Emotion.Frustrated:
					eventName = "voice_frustrated";
					break;
				case Emotion.Curious:
					eventName = "voice_curious";
					break;
			}

			eventName = __instance.voiceSoundIdPrefix + eventName;

			// For these prefixes the emotion-based id is discarded; Next(1, Count + 1) returns 1
			// through Count, so with three clips loaded it picks ScrybeSound1, 2 or 3.
			if (__instance.voiceSoundIdPrefix == "" || __instance.voiceSoundIdPrefix == "p03" || __instance.voiceSoundIdPrefix == "grimora")
			{
				System.Random rnd = new System.Random();
				eventName = "ScrybeSound" + rnd.Next(1, Plugin.addedSfx.Count + 1);
				Plugin.Log.LogInfo(eventName);
			}

			__instance.currentAudio = AudioController.Instance.PlaySound2D(eventName, MixerGroup.OtherVoicePitchFXLoops, __instance.voiceVolume, 0f, null, null, new AudioParams.Randomization(true), null, false);
			if (__instance.currentAudio != null)
			{
				__instance.currentAudio.reverbZoneMix = 0f;
			}
			// Returning false skips the original PlayVoiceSound, so this prefix fully replaces it.
			return false;
		}
	}
}

namespace leshy_gone 
{
    public static class PluginInfo
    {
        public const string PLUGIN_GUID = "leshy_gone";
        public const string PLUGIN_NAME = "leshy_gone";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
