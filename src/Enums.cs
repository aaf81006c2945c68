namespace Ralvelia
{
	public enum GameState
	{
		GS_START, GS_MAIN_MENU, GS_CHALLENGE_SELECT, GS_WAVES_SELECT, GS_ACHIEVEMENTS, GS_OPTIONS,
		GS_PROFILES, GS_CONTROLS, GS_CONTROLS_GAMEPAD, GS_DIFFICULTY_SELECT, GS_GAMEPLAY, GS_ENDING
	}

	// index of d_enemy_spawn[]
	public enum EnemyType
	{
		BULLET = 0, CREEPER = 1, METEOR = 2, MINI = 3, MINE = 4, REFLECTOR = 5, SHIELD = 6, SPINNER = 7, SWARM = 8, WHIRLY = 9
	}

	public enum ItemType { BOMB, EXTRA, MULTIPLIER }

	public enum EntityType { ENEMY, PLAYER, PROJECTILE }

	// index of particle_manager[]
	public enum ParticleType { DOT = 0, STREAK = 1, STAR = 2, GRADIENT = 3, DEBRIS = 4, DEBRIS2 = 5 }

	// the same slots, named as the player's effects use them
	public enum ParticleID { SOFT_CIRCLE = 0, SMALL_STAR = 1, BIG_STAR = 2, DEBRIS_COLOR_FRICTION = 3, DEBRIS_FRICTION = 4, SQUARE_ADDITIVE = 5 }

	public enum ProjectileType
	{
		PLAYER_VULCAN, PLAYER_SUPER_VULCAN, PLAYER_REFLEX, PLAYER_SUPER_REFLEX,
		PLAYER_LASER, PLAYER_SUPER_LASER, PLAYER_HOMING, PLAYER_SUPER_HOMING
	}

	public enum StringOffset { LEFT, CENTER, RIGHT }

	// achievement slots named by the player's actions
	public enum Achievement { HOURGLASS = 6, BOOM_RANGER = 9, BLAZING_ATTACK = 10, WEAPON_SWITCHER = 11 }

	// sound cues (UnityAudioLayer.PlayCue)
	public static class Cues
	{
		public const int CUE_INTERLUDE_IN = 17;
		public const int CUE_WAVE_FINISH = 18;
		public const int CUE_UI_BACK = 29;
		public const int CUE_UI_INVALID = 30;
		public const int CUE_UI_MOVE = 31;
		public const int CUE_UI_CONFIRM = 33;
		public const int CUE_UI_DESELECT = 34;
	}

	// values of RGame.challenge
	public static class ChallengeType
	{
		public const int NOT_CHALLENGE = -1;
		public const int C_SWARM = 0;
		public const int C_SINE = 1;
		public const int C_REFLECT = 2;
		public const int C_BACK = 3;
		public const int C_CREEP = 4;
	}

	// values of RGame.sub_state in gameplay
	public static class SubState
	{
		public const int PLAYING = 5;
	}

	// a glyph of the font atlas
	public struct CharacterInfo
	{
		public int x, y, width, height, xoffset, yoffset, xadvance;
	}
}
