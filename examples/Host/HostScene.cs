// The engine's part (Unity is not here): builds the objects the game's scene holds, starts UnityManager,
// then runs frames of 1/60 s from scripted input (see README: the host input format).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Ralvelia.Host
{
	/// <summary>
	/// Owns the manager and game it builds and counts the frames run so far; `mouse` carries over
	/// from line to line, while keys, axes and text last only for the line that names them.
	/// </summary>
	public class HostScene
	{
		public UnityManager manager;
		public RGame game;
		public int frame;
		/// <summary>
		/// A line without "mouse" keeps the last position, which starts at the centre of the
		/// 1280x720 screen.
		/// </summary>
		Vector3 mouse = new Vector3(640f, 360f, 0f);

		public HostScene()
		{
			// quit is static, so it is cleared here; a quit left over from an earlier scene would
			// otherwise stop this one at once.
			Application.quit = false;
			UnityAudioLayer audio = new UnityAudioLayer();
			// Every music and cue slot gets a clip, so PlayMusic and PlayCue never meet an empty
			// slot; a clip's length decides when AudioSource.isPlaying turns false as Time.time
			// advances.
			for (int i = 0; i < audio.music_clips.Length; i++)
				audio.music_clips[i] = new AudioClip("MUSIC " + i, 180f);
			for (int i = 0; i < audio.cue_clips.Length; i++)
				audio.cue_clips[i] = new AudioClip("CUE " + i, 0.5f);
			// Start allocates each layer's vertex, UV and colour arrays, so it must run before the
			// game draws.
			UnityRenderLayer[] layers = new UnityRenderLayer[5];
			for (int i = 0; i < layers.Length; i++)
			{
				layers[i] = new UnityRenderLayer();
				layers[i].Start();
			}
			// the camera sees the quads the game draws at (x, -y): the 1280x720 playfield, one unit a pixel
			GameObject main_camera = new GameObject();
			// Each unit is 2 * 360 / 720 = 1 pixel; screen pixel (0, 0) maps to world (640 - 640,
			// -360 - 360) = (0, -720).
			main_camera.camera = new Camera { position = new Vector3(640f, -360f, -10f), orthographicSize = 360f };
			manager = new UnityManager
			{
				audio_layer_script = audio,
				render_layer_script = layers,
				camera_script = new UnityCamera(),
				main_camera = main_camera,
				box = new BoxCollider { center = new Vector3(640f, -360f, 0f), size = new Vector3(1280f, 720f, 1f) },
			};
			// The fields above must be set first, because Start builds the game on this manager;
			// `game` exists only after Start.
			manager.Start();
			game = manager.game;
		}

		// Runs lines of the host input format; false once the game has quit.
		public bool Run(string script)
		{
			// Stops at the first line that reports a quit, so later lines never run; a trailing
			// '\r' from CRLF text counts as whitespace in Tokenize.
			foreach (string line in script.Split('\n'))
			{
				if (!RunLine(line))
					return false;
			}
			return true;
		}

		// FRAMES [KeyCode ...] ["text"] [mouse X Y] [axis NAME VALUE]   # comment
		public bool RunLine(string line)
		{
			List<KeyCode> keys = new List<KeyCode>();
			Dictionary<string, float> axes = new Dictionary<string, float>();
			string text = string.Empty;
			List<string> tokens = Tokenize(line, ref text);
			// Blank and comment-only lines run no frames.
			if (tokens.Count == 0)
				return !Application.quit;
			// The first token must be a frame count, or int.Parse throws; with 0 frames a "mouse"
			// on the line still moves the stored position.
			int frames = int.Parse(tokens[0]);
			for (int i = 1; i < tokens.Count; i++)
			{
				if (tokens[i] == "mouse")
				{
					mouse = new Vector3(Number(tokens[i + 1]), Number(tokens[i + 2]), 0f);
					i += 2;
				}
				else if (tokens[i] == "axis")
				{
					axes[tokens[i + 1]] = Number(tokens[i + 2]);
					i += 2;
				}
				else
					keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), tokens[i], true));
			}
			for (int f = 0; f < frames && !Application.quit; f++)
			{
				// The keys are held on every frame of the line, but the text is fed only on the
				// first, so "3 \"ab\"" types "ab" once.
				Input.Feed(keys.ToArray(), f == 0 ? text : string.Empty, mouse, axes);
				Time.time += Time.deltaTime;
				manager.Update();
				frame++;
			}
			return !Application.quit;
		}

		static float Number(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A '#' outside quotes ends the line, while inside quotes it is kept; \n and \b become
		/// newline and backspace and any other escaped character stands for itself. Quoted text is
		/// not a token, and the last quoted string on a line wins.
		/// </summary>
		static List<string> Tokenize(string line, ref string text)
		{
			List<string> tokens = new List<string>();
			int i = 0;
			while (i < line.Length && line[i] != '#')
			{
				if (char.IsWhiteSpace(line[i]))
					i++;
				else if (line[i] == '"')
				{
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					for (i++; i < line.Length && line[i] != '"'; i++)
					{
						if (line[i] == '\\' && i + 1 < line.Length)
						{
							i++;
							sb.Append(line[i] == 'n' ? '\n' : (line[i] == 'b' ? '\b' : line[i]));
						}
						else
							sb.Append(line[i]);
					}
					i++;
					text = sb.ToString();
				}
				else
				{
					int start = i;
					// A bare token also ends at '#', so "5#x" yields "5".
					while (i < line.Length && !char.IsWhiteSpace(line[i]) && line[i] != '#')
						i++;
					tokens.Add(line.Substring(start, i - start));
				}
			}
			return tokens;
		}

		// What the screen shows: the state and the live UI elements with their text.
		public string Screen()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("[frame " + frame + "] " + game.game_state + " sub " + game.sub_state + " sel " + game.menu_selection + "/" + game.menu_selection2);
			if (game.game_state == GameState.GS_GAMEPLAY)
				sb.Append(" score " + game.score_total + " lives " + game.num_lives + " enemies " + game.enemy_manager.num_enemies + " shots " + game.projectile_manager.num_player_projectiles);
			if (game.game_state == GameState.GS_WAVES_SELECT || game.game_state == GameState.GS_CHALLENGE_SELECT)
			{
				sb.Append(" | " + game.GetScoreboardName(game.sb_state) + " page " + (game.sb_page + 1) + ": " + game.sb_status);
				// Lists at most 10 entries and stops at the first score that is not positive.
				for (int i = 0; i < 10 && game.sb_scores[i] > 0; i++)
					sb.Append(" " + game.sb_names[i] + " " + game.sb_scores[i] + " (" + game.sb_extras[i] + ")");
			}
			for (int k = 0; k < game.ui_manager.Length; k++)
			{
				for (int i = 0; i < UIManager.MAX_ELEMENTS; i++)
				{
					UIElement e = game.ui_manager[k].ui_element[i];
					// Elements that are fading out are left out.
					if (e.alive && !e.fade_die)
						sb.Append(" | " + e.type + (e.display_string != string.Empty ? " \"" + e.display_string + "\"" : ""));
				}
			}
			return sb.ToString();
		}
	}
}
