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
			PreviewLabs.PlayerPrefs.Open(prefs);
			return new HostScene();
		}

		public static string PrefsFile(string dir = null)
		{
			return Path.Combine(dir ?? Directory.CreateTempSubdirectory("ralvelia").FullName, "PlayerPrefs.txt");
		}
	}
}
