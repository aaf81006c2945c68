using System.IO;
using Ralvelia.Host;
using Xunit;

// Input, Time and RGame.FRAMETIME are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralvelia.Tests
{
	public static class TestGame
	{
		// Starts the game as the host does, with its own PlayerPrefs file (a new one in a temporary folder unless given).
		public static HostScene Start(string prefs = null)
		{
			if (prefs == null)
				prefs = Path.Combine(Directory.CreateTempSubdirectory("ralvelia").FullName, "PlayerPrefs.txt");
			// The prefs file is opened before HostScene, so the game reads it on its first frame.
			PreviewLabs.PlayerPrefs.Open(prefs);
			return new HostScene();
		}

		// each key pressed for a frame, then released for a frame
		public static string Press(params string[] keys)
		{
			string s = string.Empty;
			foreach (string k in keys)
				s += "1 " + k + "\n1\n";
			return s;
		}

		// a first start: the profile ACE, then the main menu
		public static HostScene AtMainMenu(string prefs = null)
		{
			HostScene g = Start(prefs);
			// 2 frames, then "ace" and Enter, then 40 frames until the main menu shows.
			g.Run("2\n1 \"ace\\n\"\n40");
			Assert.Equal(GameState.GS_MAIN_MENU, g.game.game_state);
			return g;
		}

		public static string PrefsFile(string dir = null)
		{
			// Only builds the path; the game writes the file.
			return Path.Combine(dir ?? Directory.CreateTempSubdirectory("ralvelia").FullName, "PlayerPrefs.txt");
		}
	}
}
