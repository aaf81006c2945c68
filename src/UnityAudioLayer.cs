/*
 * Plays cues as one-shots on the effects source and music on a separate source, choosing clips by
 * track index. PlayMusic does not restart a track that is already playing. ContinueMusic is polled
 * to restart a finished track, or to step through the four gameplay tracks when cycling is on.
 */
using UnityEngine;

namespace Ralvelia
{
	// Sound cues and music tracks: 0 menus, 1-4 gameplay, 5 ending.
	public class UnityAudioLayer : MonoBehaviour
	{
		public const int GAMEPLAY_TRACKS = 4;
		public AudioClip[] music_clips = new AudioClip[2 + GAMEPLAY_TRACKS];
		public AudioClip[] cue_clips = new AudioClip[35];
		public AudioSource music_source = new AudioSource();
		public AudioSource fx_source = new AudioSource();
		public AudioLowPassFilter music_filter = new AudioLowPassFilter();
		public float volume_fx = 1.0f;
		public bool music_enabled = true;
		public bool music_cycle;
		public int gameplay_cycle;
		/// <summary>
		/// -1 means no track, so PlayCurrentTrack only stops the music.
		/// </summary>
		public int current_track = -1;

		public void PlayCue(int cue)
		{
			fx_source.panStereo = 0;
			fx_source.PlayOneShot(cue_clips[cue], volume_fx);
		}

		//panned by the position across the screen
		public void PlayCuePos(int cue, Vector2 position)
		{
			// A position at SCREEN_CENTER.x gives pan 0, at 0 it gives -1, and at twice the centre
			// +1; anything beyond is clamped.
			fx_source.panStereo = Mathf.Clamp((position.x - RGame.SCREEN_CENTER.x) / RGame.SCREEN_CENTER.x, -1, 1);
			fx_source.PlayOneShot(cue_clips[cue], volume_fx);
		}

		public void PlayMusic(int track)
		{
			if (track == current_track && music_source.isPlaying)
				return;
			current_track = track;
			PlayCurrentTrack();
		}

		public void PlayCurrentTrack()
		{
			music_source.Stop();
			// The music still stops when it is disabled.
			if (music_enabled && current_track > -1)
			{
				music_source.clip = music_clips[current_track];
				music_source.Play();
			}
		}

		public void PlayGameplayTrack()
		{
			PlayMusic(1 + gameplay_cycle);
		}

		public void PlayNextGameplayTrack()
		{
			// Wraps from 3 to 0, so the tracks run 1, 2, 3, 4, 1.
			gameplay_cycle = (gameplay_cycle + 1) % GAMEPLAY_TRACKS;
			PlayGameplayTrack();
		}

		//called each frame: a finished track repeats, or with music_cycle the next gameplay track follows
		public void ContinueMusic()
		{
			if (music_enabled && current_track > -1 && !music_source.isPlaying)
			{
				// Cycling advances only from the current gameplay track; the menu or ending track
				// just repeats.
				if (music_cycle && current_track == 1 + gameplay_cycle)
					PlayNextGameplayTrack();
				else
					PlayCurrentTrack();
			}
		}

		public void AdjustMusicVolume(float v)
		{
			music_source.volume = v;
		}

		//the death filter muffles the music
		public void AdjustMusicFilter(float f)
		{
			// f = 0 gives 22000 (open), and f = 1 gives 1000.
			music_filter.cutoffFrequency = 22000f - 21000f * f;
		}
	}
}
