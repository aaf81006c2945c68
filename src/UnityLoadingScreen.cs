/*
 * Holds the launcher settings as statics with built-in defaults. LoadSettings replaces each one
 * with its saved value and passes the field's current value as the default, so a setting that was
 * never saved keeps its default. UnityManager.Start calls it before building the game.
 */
namespace Ralvelia
{
	// The launcher's settings, saved by RGame.SaveToDevice (LAUNCHER_*) and read back before the game starts.
	public class UnityLoadingScreen
	{
		public static int res_index;
		public static bool fullscreen = true;
		public static bool custom;
		public static int custom_index;
		public static bool bloom = true;
		public static bool particles = true;

		public static void LoadSettings()
		{
			res_index = PreviewLabs.PlayerPrefs.GetInt("LAUNCHER_RESOLUTION", res_index);
			fullscreen = PreviewLabs.PlayerPrefs.GetBool("LAUNCHER_FULLSCREEN", fullscreen);
			custom = PreviewLabs.PlayerPrefs.GetBool("LAUNCHER_CUSTOM", custom);
			custom_index = PreviewLabs.PlayerPrefs.GetInt("LAUNCHER_CUSTOM_INDEX", custom_index);
			bloom = PreviewLabs.PlayerPrefs.GetBool("LAUNCHER_BLOOM", bloom);
			particles = PreviewLabs.PlayerPrefs.GetBool("LAUNCHER_PARTICLES", particles);
		}
	}
}
