// Plain stand-in for the card game's own classes, a host that can't be had here: only what the plugin and the example use.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DiskCardGame
{
	public class SaveFile
	{
		public bool IsPart1;
		public bool IsPart3;
	}

	public static class SaveManager
	{
		public static SaveFile SaveFile = new SaveFile();
	}

	public class P03AnimationController
	{
		public enum Face
		{
			NeutralDark, Happy, Angry, Quizzical, Talking, Narrow, Scared, Neutral, Stricken, Wonder, Worried, LookDown, TalkingAlt, TalkingDark,
			Evil01, Evil02, Evil03, Evil04, Evil05, Evil06, Evil09, Evil10, Evil14, Evil15, Evil18, Evil19, Evil20, Evil21, Evil22
		}

		public static P03AnimationController Instance = new P03AnimationController();
		private readonly Dictionary<Face, GameObject> faces = new Dictionary<Face, GameObject>();

		public Face CurrentFace { get; private set; }

		// Shows the face and hands back its own object, the same one each time.
		public GameObject SwitchToFace(Face face, bool forceChange, bool immediate)
		{
			CurrentFace = face;
			if (!faces.TryGetValue(face, out GameObject faceObject))
			{
				faceObject = faces[face] = new GameObject(face.ToString());
				faceObject.AddComponent<SpriteRenderer>();
			}
			return faceObject;
		}
	}

	public enum Emotion { Neutral, Laughing, Frustrated, Curious }

	public enum MixerGroup { OtherVoicePitchFXLoops }

	public class AudioParams
	{
		public class Randomization
		{
			public Randomization(bool enabled)
			{
			}
		}
	}

	public class AudioController
	{
		public static AudioController Instance = new AudioController();
		public List<AudioClip> SFX = new List<AudioClip>();
		public List<AudioClip> Loops = new List<AudioClip>();

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioClip GetAudioClip(string soundId) => SFX.Find(clip => clip.name == soundId);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioClip GetLoop(string loopName) => Loops.Find(clip => clip.name == loopName);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioSource GetLoopSource(int index) => index < Loops.Count ? new AudioSource { clip = Loops[index] } : null;

		public void FadeSourceVolume(AudioSource source, float volume, float duration, bool stopAfterFade)
		{
			source.volume = volume;
		}

		public AudioSource PlaySound2D(string soundId, MixerGroup group, float volume, float skipToTime, object pitch, object repetition, AudioParams.Randomization randomization, object distortion, bool looping)
		{
			AudioClip clip = GetAudioClip(soundId);
			return clip == null ? null : new AudioSource { clip = clip, volume = volume };
		}
	}

	public class TextDisplayer
	{
		public AudioSource currentAudio;
		public string voiceSoundIdPrefix = "";
		public float voiceVolume = 1f;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PlayVoiceSound(Emotion emotion) => currentAudio = AudioController.Instance.PlaySound2D(voiceSoundIdPrefix + "voice_calm", MixerGroup.OtherVoicePitchFXLoops, voiceVolume, 0f, null, null, null, null, false);
	}
}
