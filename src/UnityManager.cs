using UnityEngine;

namespace Ralvelia
{
	// The component the engine runs: creates the game on Start, updates and draws it each frame.
	public class UnityManager : MonoBehaviour
	{
		public UnityAudioLayer audio_layer_script;
		public UnityRenderLayer[] render_layer_script;
		public UnityCamera camera_script;
		public GameObject main_camera;
		public BoxCollider box;
		public bool mac;
		public RGame game;

		public void Start()
		{
			UnityLoadingScreen.LoadSettings();
			game = new RGame(this);
			game.InitAtlasUVs();
			game.InitDrawing();
			game.Initialize();
		}

		public void Update()
		{
			game.Update();
			game.Draw();
		}

		//send the player's best score to a global scoreboard
		public void LeaderboardSend(string name, int sb, long score, string extra)
		{
			if (score > 0)
				Playtomic.Leaderboards.Save(game.sb_titles[sb], new Playtomic.PlayerScore { Name = name, Points = score, Extra = extra });
		}

		//fill the game's scoreboard page from a global scoreboard (mode 0 all time, 1 last 7 days)
		public void LeaderboardRetrive(int sb, int mode, int page)
		{
			int total;
			Playtomic.PlayerScore[] scores = Playtomic.Leaderboards.List(game.sb_titles[sb], (mode == 1) ? 7 : 0, page, 10, out total);
			for (int i = 0; i < 10; i++)
			{
				game.sb_scores[i] = (i < scores.Length) ? scores[i].Points : 0;
				game.sb_names[i] = (i < scores.Length) ? scores[i].Name : string.Empty;
				game.sb_extras[i] = (i < scores.Length) ? scores[i].Extra : string.Empty;
			}
			game.sb_last_page = Mathf.Max(1, (total + 9) / 10);
			game.sb_status = (total == 0) ? "NO SCORES ON THIS SCOREBOARD YET" : string.Empty;
		}
	}
}
