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
		}

		//fill the game's scoreboard page from a global scoreboard (mode 0 all time, 1 last 7 days)
		public void LeaderboardRetrive(int sb, int mode, int page)
		{
		}
	}
}
