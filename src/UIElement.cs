/*
 * Animates and draws one on-screen UI element: menus, HUD bars, banners, credits and achievement
 * popups, chosen by its UIElementType. Create stores placement, owner and strings and resets state
 * through Initialize. Update then advances the alpha fade and a few per-type phase values, and
 * Draw sends the element to a type-specific routine that lays out boxes and text around position,
 * using live fields of the shared RGame. Every drawing primitive scales its colour alpha by the
 * element's fade alpha, and most routines derive a slide offset from (1 - alpha)², so fading in or
 * out also slides content. A fade-and-die element marks itself dead at zero alpha and decrements
 * its owner's element count.
 */
using UnityEngine;

namespace Ralvelia
{
    /// <summary>
    /// Picks both the animation branch in Update and the drawing routine in Draw. Every value has
    /// its own case in Draw. Several values share one Update branch, so they animate the same way
    /// but look different.
    /// </summary>
    public enum UIElementType
    {
        LEVEL_UP,
        LEVEL_PROGRESS,
        PAUSE_MENU,
        INTERLUDE_WEAPON,
        INTERLUDE_SPEED,
        FIREBALL,
        DIFFICULTY_SELECT,
        MAIN_MENU,
        JUST_TEXT,
        JUST_TEXT_MINOR,
        JUST_TEXT2,
        RALVELIA,
        CREDIT_BG,
        CREDIT,
        CREDIT_TITLE,
        WAVE_SELECT,
        CHALLENGE_SELECT,
        UPGRADE_BG,
        UPGRADE_PLAYER,
        CONTROLS_MOUSEKB_MENU,
        CONTROLS_GAMEPAD_MENU,
        ACHIEVEMENT_ADD,
        ACHIEVEMENT_MENU,
        OPTIONS_MENU,
        PROFILE_MENU
    }
    /// <summary>
    /// One reusable UI element bound to a game instance. Its public fields are read and written
    /// directly by other code, and the anim_state fields mean different things depending on type,
    /// as described at each Update branch and draw routine.
    /// </summary>
    public class UIElement
    {
        /// <summary>
        /// Vertical step between rows in the controls menus, and a general spacing unit elsewhere.
        /// For example, the first controls row sits 7.5 × 30 = 225 above position.
        /// </summary>
        public const float CONTROL_SPACING = 30f;
        /// <summary>
        /// Row step for the options menu. Its items sit at whole multiples of 42 above and below
        /// the anchor.
        /// </summary>
        public const float UPGRADE_OFFSET = 42f;
        /// <summary>
        /// Base glyph size for large text. DrawStringLarge passes LARGE_STRING × scale, so scale
        /// 0.8 gives 16. DrawWeaponSlot also uses it as a vertical spacing.
        /// </summary>
        public const float LARGE_STRING = 20f;
        /// <summary>
        /// Base glyph size for small text, also widely used as the half-height of bars behind a
        /// line of text. Scale 0.65 gives 7.8 and scale 1.15 gives 13.8.
        /// </summary>
        public const float SMALL_STRING = 12f;
        /// <summary>
        /// Maps an alpha given on a 0 to 255 scale down to 0 to 1. Every primitive computes colour
        /// alpha as alpha × alpha_mod × CONVERT, so alpha_mod 240 at full fade gives about 0.94.
        /// </summary>
        public const float CONVERT = 1f/255f;
        /// <summary>
        /// Used both as a common text scale and as the factor for the small downward baseline nudge
        /// in the string helpers. At scale 1 a small string moves 0.8 down and a large string 1.6
        /// down.
        /// </summary>
        public const float STRING_OFFSET = 0.8f;
        /// <summary>
        /// Converts box half-extents in pixels into the sprite scale given to DrawSprite: 1/64, so
        /// a 640 half-width becomes 10 and a 1-pixel line becomes 1/64.
        /// </summary>
        public const float BOX_SCALE = 1.0f/(2f*32f);
        /// <summary>
        /// Shared game reference, set once in the constructor. Draw and Update read colours, menu
        /// state, scores and input through it, and Update writes to game.ui_manager when the
        /// element dies.
        /// </summary>
        RGame game;
        public int element_num;
        public UIElementType type;
        public int sort;
        /// <summary>
        /// alive is false from construction until Create and goes false again when a fade-and-die
        /// finishes. menu is only reset by Initialize here.
        /// </summary>
        public bool alive, menu;

        /// <summary>
        /// Anchor point for every layout. Most draw routines place boxes and text at fixed pixel
        /// offsets from it, and CREDIT elements scroll it upward in Update.
        /// </summary>
        public Vector2 position;

        public float rotation;
        /// <summary>
        /// Fade level from 0 to 1, advanced in Update. It multiplies the alpha of everything drawn
        /// and drives the slide offset, computed as (1 - alpha)².
        /// </summary>
        public float alpha;
        /// <summary>
        /// Index into game.ui_manager. Update decrements that manager's num_elements exactly once
        /// when this element finishes dying.
        /// </summary>
        public int owner;
        /// <summary>
        /// fade_in true makes alpha rise; false makes it fall. fade_die decides whether reaching
        /// zero kills the element. done_fading is only reset here.
        /// </summary>
        public bool fade_in, fade_die, done_fading;
        public float fade_speed;
        /// <summary>
        /// Per-type animation values. anim_state is a phase wrapped into [0, 2π), and anim_state2
        /// is the derived 0-to-1 sine pulse. anim_state3 is usually overwritten by draw routines
        /// with the slide factor, and anim_state4 is usually a flash or delay that decays to 0.
        /// anim_state5 is a sawtooth in [-1, 1) for menus and a 0-to-1 progress value for
        /// interludes.
        /// </summary>
        public float anim_state, anim_state2, anim_state3, anim_state4, anim_state5;
        public string display_string;
        public string display_string2;
        public string display_string3;
        public bool unlocked;
        /// <summary>
        /// Countdown before FadeAndDie. A value of -1 (set by Initialize) disables it for the types
        /// that check &gt; -1, so only values of 0 or more arm it.
        /// </summary>
        public float death_timer;
        /// <summary>
        /// flash latches one-shot events: the interlude flash and the achievement sound cue.
        /// </summary>
        public bool flash, paused;
        public long total;
        public int tex_index;
        /// <summary>
        /// Which player an UPGRADE_PLAYER element shows: 0 on the left, 1 mirrored on the right.
        /// Initialize sets -1, and DrawUpgradePlayer uses it as an array index, so it must be
        /// assigned after Create and before drawing.
        /// </summary>
        public int player_index;

        /// <summary>
        /// Starts inactive; the element only becomes alive through Create.
        /// </summary>
        public UIElement(RGame g)
        {
            game = g;
            alive = false;
        }
        public static int INCREMENTS = 48;
        /// <summary>
        /// One step of a full circle split into INCREMENTS parts: 2π/48 ≈ 0.1309 radians, or 7.5
        /// degrees.
        /// </summary>
        public static float ANGLE_INC = (2f*Mathf.PI)/(float)INCREMENTS;
        public static float SEGMENT_DIST = 477.5f;
        /// <summary>
        /// This overload and the other string overloads call the base Create first, because it
        /// clears all three display strings. Assigning the strings before that call would lose
        /// them.
        /// </summary>
        public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1)
        {
            Create(pos,e_num,s,ut,o);
            display_string = s1;
        }
        public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1, string s2)
        {
            Create(pos,e_num,s,ut,o);
            display_string = s1;
            display_string2 = s2;
        }
        public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1, string s2, string s3)
        {
            Create(pos,e_num,s,ut,o);
            display_string = s1;
            display_string2 = s2;
            display_string3 = s3;
        }
        /// <summary>
        /// Base activation. It stores placement, type, sort key and owner, empties the display
        /// strings, then calls Initialize to reset all fade and animation state. The element is
        /// alive and starts fading in from alpha 0.
        /// </summary>
        public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o)
        {
            position = pos;
            type = ut;
            element_num = e_num;
            sort = s;
            display_string = string.Empty;
            display_string2 = string.Empty;
            display_string3 = string.Empty;
            owner = o;
            Initialize();
        }
        /// <summary>
        /// Resets runtime state without touching position, type, owner or strings. Alpha starts at
        /// 0 with fade_in set, so a fresh element always fades in. death_timer -1 disables the
        /// countdown, and player_index -1 means no player has been assigned yet.
        /// </summary>
        public void Initialize()
        {
            alive = true;
            menu = false;
            unlocked = true;
            alpha = 0f;
            fade_in = true;
            fade_die = false;
            done_fading = false;
            flash = false;
            paused = true;
            // At 1.5 per unit of FRAMETIME, a full fade from 0 to 1 takes frames whose FRAMETIME
            // values add up to about 0.67.
            fade_speed = 1.5f;
            anim_state = 0f;
            anim_state2 = 0f;
            anim_state3 = 0f;
            anim_state4 = 0f;
            anim_state5 = 0f;
            rotation = 0f;
            death_timer = -1;
            player_index = -1;
        }
        public void PostInitialize()
        {
        }
        /// <summary>
        /// Advances the fade first, then the per-type animation. Some branches force alpha back to
        /// 0 after the fade step, which holds an element hidden during its delay. Types with a
        /// death_timer call FadeAndDie when it runs out, which flips the fade direction starting
        /// from the next frame.
        /// </summary>
        public void Update()
        {
            // The three branches are exclusive. On the frame alpha first reaches 0 nothing else
            // happens; the death check runs on the following frame. An element with fade_in false
            // but no fade_die simply fades out and stays alive.
            if(fade_in)
            {
                if (alpha < 1f)
                {
                alpha = Mathf.Min(1f, alpha + fade_speed*RGame.FRAMETIME);
                }
            }
            else if (alpha > 0f)
            {
                alpha = Mathf.Max(0f, alpha - fade_speed*RGame.FRAMETIME);
            }
            else
            {
                // Checking alive as well makes the owner's num_elements decrement happen only
                // once, even though this branch is reached on every later frame at zero alpha.
                if (fade_die && alive)
                {
                    alive = false;
                    game.ui_manager[owner].num_elements--;
                }
            }

            switch (type)
            {
                case UIElementType.LEVEL_UP:
                    break;
                case UIElementType.LEVEL_PROGRESS:
                    // Sub-state 6 pins anim_state4 at 1 and triples the pulse speed. The decay
                    // just below lowers it by one FRAMETIME at once, so it sits just under 1 while
                    // that state lasts and then fades out over one unit of FRAMETIME.
                    if (game.sub_state == 6)
                    {
                        anim_state4 = 1;
                        anim_state = (anim_state + 0.15f * RGame.FRAMETIME_RATIO) % (2f * Mathf.PI);
                    }
                    else
                        anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % (2f * Mathf.PI);
                    anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 1f);
                    // Converts the phase into a 0-to-1 pulse: phase 0 gives 0.5, π/2 gives 1 and
                    // 3π/2 gives 0. Draw routines use it to blend colours. The same formula
                    // repeats in most branches below.
                    anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
                    break;
                case UIElementType.PAUSE_MENU:
                    anim_state = (anim_state + 0.025f * RGame.FRAMETIME_RATIO) % (2f * Mathf.PI);
                    anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
                    anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 3f);
                    break;
                case UIElementType.UPGRADE_PLAYER:
                    anim_state = (anim_state + 0.025f * RGame.FRAMETIME_RATIO) % (2f * Mathf.PI);
                    anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
                    anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 2f);
                    break;
                case UIElementType.FIREBALL:
                    anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % (2f * Mathf.PI);
                    anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
                    // Sawtooth for the sliding backdrop lines. It rises 0.4 per unit of FRAMETIME
                    // and jumps from 1 down to -1, so it covers [-1, 1) with a period of 2/0.4 = 5
                    // units.
                    anim_state5 += 0.4f * RGame.FRAMETIME;
                    if (anim_state5 >= 1)
                        anim_state5 -= 2f;
                    break;
                case UIElementType.RALVELIA:
                    anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % (2f * Mathf.PI);
                    anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
                    break;
                case UIElementType.INTERLUDE_SPEED:
                case UIElementType.INTERLUDE_WEAPON:
                    anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % (2f * Mathf.PI);
                    anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
                    // Interlude flash. anim_state4 decays toward 0, and anim_state5 acts as a
                    // 0-to-1 progress value that only advances once the element is almost fully
                    // visible (alpha > 0.99), at 0.5 per unit of FRAMETIME, about 2 units in
                    // total.
                    anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME);
                    // When progress reaches 1 it is clamped there. On the first such frame only,
                    // anim_state4 jumps to FRAMETIME_RATIO to start a brief flash, and the flash
                    // latch stops it from being retriggered.
                    if (anim_state5 >= 1)
                    {
                        if (!flash)
                            anim_state4 = 1f * RGame.FRAMETIME_RATIO;
                        anim_state5 = 1;
                        flash = true;
                    }
                    else if (alpha > 0.99f)
                        anim_state5 += RGame.FRAMETIME * 0.5f;
                    // Armed countdown. It is clamped at 0 so it cannot go negative. FadeAndDie is
                    // then called every frame while it stays at 0, which is harmless because it
                    // only sets the two flags.
                    if (death_timer > -1f)
                    {
                        death_timer = Mathf.Max(0f, death_timer - RGame.FRAMETIME);
                        if (death_timer == 0f)
                            FadeAndDie();
                        
                    }
                    break;
                // Menu backgrounds share the pulse, a fast decay of anim_state4 and the same
                // sawtooth anim_state5 that DrawMenuBackdrop turns into sliding lines.
                case UIElementType.MAIN_MENU:
                case UIElementType.DIFFICULTY_SELECT:
                case UIElementType.CREDIT_BG:
                case UIElementType.UPGRADE_BG:
                case UIElementType.OPTIONS_MENU:
                case UIElementType.PROFILE_MENU:
                    anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % (2f * Mathf.PI);
                    anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
                    anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 3f);
                    anim_state5 += 0.4f * RGame.FRAMETIME;
                    if (anim_state5 >= 1)
                        anim_state5 -= 2f;
                    break;
                // Banner text can carry a lifetime: with death_timer set to, say, 3, the banner
                // stays up until about 3 units of FRAMETIME pass, then fades out and dies.
                case UIElementType.JUST_TEXT2:
                case UIElementType.JUST_TEXT:
                case UIElementType.JUST_TEXT_MINOR:
                    anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % (2f * Mathf.PI);
                    anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
                    anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 3f);
                    if (death_timer > -1f)
                    {
                        death_timer = Mathf.Max(0f, death_timer - RGame.FRAMETIME);
                        if (death_timer == 0f)
                            FadeAndDie();

                    }
                    break;
                case UIElementType.CONTROLS_MOUSEKB_MENU:
                    case UIElementType.CONTROLS_GAMEPAD_MENU:
                case UIElementType.ACHIEVEMENT_MENU:
                    anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % (2 * Mathf.PI);
                    anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
                    // anim_state3 also decays here, but these types' draw routines overwrite it
                    // with (1 - alpha)² before reading it.
                    anim_state3 = Mathf.Max(0f, anim_state3 - RGame.FRAMETIME * 3f);
                    anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 3f);
                    break;
                case UIElementType.CREDIT:
                case UIElementType.CREDIT_TITLE:
                    anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % (2 * Mathf.PI);
                    anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
                    // For credits, anim_state4 is a start delay. While it is above 0, alpha is
                    // forced to 0 so the line stays invisible where it is. Once it expires, the
                    // line scrolls up 0.75 × FRAMETIME_RATIO per frame while fading in normally.
                    anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME);
                    if (anim_state4 <= 0f)
                        position.y -= 0.75f * RGame.FRAMETIME_RATIO;
                    else alpha = 0f;
                    if (death_timer > -1f)
                    {
                        death_timer = Mathf.Max(0f, death_timer - RGame.FRAMETIME);
                        if (death_timer == 0f)
                            FadeAndDie();
                    }
                    break;
                case UIElementType.WAVE_SELECT:
                    case UIElementType.CHALLENGE_SELECT:
                    anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % (2f * Mathf.PI);
                    anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
                    anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 2f);
                    anim_state5 += 0.4f * RGame.FRAMETIME;
                    if (anim_state5 >= 1)
                        anim_state5 -= 2f;
                    break;
                // The achievement popup also uses anim_state4 as a hidden start delay. Once it has
                // passed, the first frame with alpha above 0.5 plays cues 1 and 0 if flash was
                // set. Initialize clears flash, so the creator must set it for the sound to play.
                case UIElementType.ACHIEVEMENT_ADD:
                    if (anim_state4 > 0)
                    {
                        alpha = 0f;
                        anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME);
                    }
                    else{
                        if (flash && alpha > 0.5f && type == UIElementType.ACHIEVEMENT_ADD)
                        {
                            flash = false;
                            game.audio.PlayCue(1);
                            game.audio.PlayCue(0);
                        }
                        anim_state = (anim_state + 0.08f * RGame.FRAMETIME_RATIO) % (2 * Mathf.PI);
                        anim_state2 = 0.5f + 0.5f * Mathf.Sin(anim_state);
                        // Unlike the other types, this checks > 0. A death_timer of 0 or the
                        // default -1 never starts a fade-out here.
                        if (death_timer > 0f)
                        {
                            death_timer = Mathf.Max(0f, death_timer - RGame.FRAMETIME);
                            if (death_timer <= 0f)
                                FadeAndDie();
                        }
                    }
                    break;


            }
        }
        /// <summary>
        /// Only sets flags. The fade-out and the death, with its count decrement, happen in later
        /// Update calls once alpha reaches 0.
        /// </summary>
        public void FadeAndDie()
        {
            fade_die = true;
            fade_in = false;
        }
        /// <summary>
        /// Sends each type to its drawing routine. All of them draw through the primitives at the
        /// end of the class, so their output is scaled by the current alpha.
        /// </summary>
        public void Draw()
        {
            switch (type)
            {
                case UIElementType.LEVEL_UP:
                    DrawLevelUp();
                    break;
                case UIElementType.LEVEL_PROGRESS:
                    DrawLevelProgress();
                    break;
                case UIElementType.PAUSE_MENU:
                    DrawPauseMenu();
                    break;
                case UIElementType.INTERLUDE_WEAPON:
                    DrawInterludeWeapon();
                    break;
                case UIElementType.INTERLUDE_SPEED:
                    DrawInterludeSpeed();
                    break;
                case UIElementType.FIREBALL:
                    DrawBallistic();
                    break;
                case UIElementType.RALVELIA:
                    DrawRalvelia();
                    break;
                case UIElementType.DIFFICULTY_SELECT:
                    DrawDifficultySelect();
                    break;
                case UIElementType.MAIN_MENU:
                    DrawMainMenu();
                    break;
                case UIElementType.JUST_TEXT2:
                    DrawJustText2();
                    break;
                case UIElementType.JUST_TEXT:
                    DrawJustText();
                    break;
                case UIElementType.JUST_TEXT_MINOR:
                    DrawJustTextMinor();
                    break;
                case UIElementType.CREDIT_BG:
                    DrawCreditBG();
                    break;
                case UIElementType.CREDIT:
                    DrawCredit();
                    break;
                case UIElementType.CREDIT_TITLE:
                    DrawCreditTitle();
                    break;
                case UIElementType.WAVE_SELECT:
                    DrawWaveSelect();
                    break;
                case UIElementType.CHALLENGE_SELECT:
                    DrawChallengeSelect();
                    break;
                case UIElementType.UPGRADE_BG:
                    DrawUpgradeBG();
                    break;
                case UIElementType.UPGRADE_PLAYER:
                    DrawUpgradePlayer();
                    break;
                case UIElementType.CONTROLS_MOUSEKB_MENU:
                    DrawControlsMouseKBMenu();
                    break;
                case UIElementType.CONTROLS_GAMEPAD_MENU:
                    DrawControlsGamepadMenu();
                    break;
                case UIElementType.ACHIEVEMENT_ADD:
                    DrawAchievementAdd();
                    break;
                case UIElementType.ACHIEVEMENT_MENU:
                    DrawAchievementsMenu();
                    break;
                case UIElementType.OPTIONS_MENU:
                    DrawOptionsMenu();
                    break;
                case UIElementType.PROFILE_MENU:
                    DrawProfileMenu();
                    break;

            }   
        }
        /// <summary>
        /// Lists 20 achievement rows starting 242 above position, each 24 apart with a stripe on
        /// even rows. It draws a completed-count summary above them and a back hint below. The
        /// slide factor makes rows enter from the left: alpha 0.5 gives (0.5)² = 0.25 and an offset
        /// of -125.
        /// </summary>
        public void DrawAchievementsMenu()
        {
            DrawMenuHeaderAndBackdrop("ACHIEVEMENTS");
            
            // Eased slide factor. It is 1 when invisible and 0 when fully shown, and falls off
            // quadratically so motion slows near the end. Most draw routines below repeat this.
            anim_state3 = (1f - alpha)*(1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);
            Vector2 pos = position - Vector2.up * 242 + offset;
            Color c = game.C_ui_bg2;
            int num_achievements = game.achievements.GetAchievementCount();
            // Shows completed achievements over the length of achieve_complete. The row loop below
            // is fixed at 20, so achievement arrays shorter than 20 would overflow that loop.
            string score_string = game.ConvertToScore((long)num_achievements) + "/" + game.achievements.achieve_complete.Length.ToString();
            DrawStringSmall(score_string + " ACHIEVEMENTS COMPLETE", pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            pos.y += 35;
            c = game.C_ui_bg0;
            for (int i = 0; i < 20; i++)
            {
                
                if(i%2 == 0)
                    DrawBoxGradientLeftRight(c, pos, 640, SMALL_STRING, 255f);
                DrawAchievementStat(pos,i);
                pos.y += 24;
            }
            pos.y += 15;
            DrawButtonHintLeft(game.GetButtonPrompt(1) + " - BACK", pos - Vector2.right * 400f);
        }
        /// <summary>
        /// One achievement row: name at 300 left of pos, value at 300 right. Completed achievements
        /// pulse between two highlight colours. Any value of -1 or below shows a dash.
        /// </summary>
        public void DrawAchievementStat(Vector2 pos, int ach_id)
        {
            Color c, c2;
            if (game.achievements.achieve_complete[ach_id])
                c = c2 = Color.Lerp(game.C_ui_o2, game.C_ui_hi1, anim_state2);
            else
                c = c2 =game.C_ui_fg0;
            pos.y += 1;
            DrawStringSmall(game.achievements.achieve_names[ach_id], pos - Vector2.right * 300f, STRING_OFFSET, StringOffset.LEFT, c2, 255f);
            if(game.achievements.achieve_value[ach_id] > -1)
            {
                // Entry 0 is formatted as hours of time; all others use the score formatter.
                if (ach_id == 0)
                    DrawStringSmall(game.FloatToStringTimeHours(game.achievements.achieve_value[ach_id]), pos + Vector2.right * 300f, STRING_OFFSET, StringOffset.RIGHT, c, 255f);
                else
                    DrawStringSmall(game.ConvertToScore(game.achievements.achieve_value[ach_id]), pos + Vector2.right * 300f, STRING_OFFSET, StringOffset.RIGHT, c, 255f);
            }
            else
            {
                DrawStringSmall("-", pos + Vector2.right * 300f, 1f, StringOffset.RIGHT, c, 255f);
            }
        }
        /// <summary>
        /// Popup that slides in from the right (offset +500 × slide factor). It shows a framed
        /// "ACHIEVEMENT COMPLETE!" strip and, 32 below, a pulsing bar with the achievement name
        /// from display_string in black.
        /// </summary>
        public void DrawAchievementAdd()
        {
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (500 * anim_state3);
            Color c = game.C_ui_o2;
            DrawBoxGradientLeft(c, position - Vector2.right * 250f - Vector2.up * 13f + offset, 350f, 1f, 255);
            DrawBoxGradientLeft(c, position - Vector2.right * 250f + Vector2.up * 13f + offset, 350f, 1f, 255);
            c = game.C_ui_o1;
            DrawBoxGradientLeft(c, position - Vector2.right * 250f + Vector2.up * 0f+offset, 350f, SMALL_STRING, 255);
            c = Color.Lerp(game.C_ui_o2, game.C_ui_hi1, anim_state2);
            DrawStringSmall("ACHIEVEMENT COMPLETE!", position + offset + Vector2.up, STRING_OFFSET, StringOffset.RIGHT, c, 255f);
            offset.y += 32f;
            c = Color.Lerp(game.C_ui_fg1, game.C_ui_hi2, anim_state2);
            DrawBoxGradientLeft(c, position - Vector2.right * 300f +Vector2.up * 0f + offset, 400f, 16f, 255);
            c = game.C_black;
            DrawStringSmall(display_string, position + offset + Vector2.up, 1.15f, StringOffset.RIGHT, c, 255f);
        }
        /// <summary>
        /// Key rebinding screen. There are 14 rows with selection indices 0 to 13, and each group
        /// (weapon keys, fire keys, move keys, mouse) is separated by an extra 20 pixels. Rows
        /// start 225 above position and slide in from the left.
        /// </summary>
        public void DrawControlsMouseKBMenu()
        {
            
            DrawMenuHeaderAndBackdrop("MOUSE/KEYBOARD CONTROLS");
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);
            Vector2 pos = position - Vector2.up * CONTROL_SPACING * 7.5f + offset;
            DrawControlOption(pos, "KEYBOARD: SWITCH WEAPON", game.input.GetKeyboardButtonName(2), 0);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "KEYBOARD: BALLISTICS MODE (HOLD)", game.input.GetKeyboardButtonName(3), 1);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "KEYBOARD: REMOTE BOMB (HOLD)", game.input.GetKeyboardButtonName(4), 2);
            pos.y += CONTROL_SPACING + 20;
            DrawControlOption(pos, "KEYBOARD: FIRE UP", game.input.GetKeyboardButtonName(7), 3);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "KEYBOARD: FIRE DOWN", game.input.GetKeyboardButtonName(8), 4);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "KEYBOARD: FIRE LEFT", game.input.GetKeyboardButtonName(9), 5);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "KEYBOARD: FIRE RIGHT", game.input.GetKeyboardButtonName(10), 6);
            pos.y += CONTROL_SPACING + 20;
            DrawControlOption(pos, "KEYBOARD: MOVE UP", game.input.GetKeyboardButtonName(11), 7);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "KEYBOARD: MOVE DOWN", game.input.GetKeyboardButtonName(12), 8);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "KEYBOARD: MOVE LEFT", game.input.GetKeyboardButtonName(13), 9);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "KEYBOARD: MOVE RIGHT", game.input.GetKeyboardButtonName(14), 10);
            pos.y += CONTROL_SPACING + 20;
            
            // Mouse rows use indices 11 to 13. The rebind prompt below relies on that split by
            // testing menu_selection < 11.
            DrawControlOption(pos, "MOUSE: FIRE", game.input.GetMouseButtonName(6), 11);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "MOUSE: BALLISTICS MODE FIRE", game.input.GetMouseButtonName(3), 12);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "MOUSE: REMOTE BOMB (HOLD)", game.input.GetMouseButtonName(4), 13);
            pos.y += CONTROL_SPACING + 25;
            DrawButtonHintLeft(game.GetButtonPrompt(1) + " - BACK", pos - Vector2.right * 400f);
            
            // Sub-states above 1 draw a modal strip over the list. 2 prompts for new input and 3
            // reports a conflict; other values above 1 show only the empty strip.
            if (game.sub_state > 1)
            {
                Color c = game.C_black;
                DrawBoxGradientUpDown(c, RGame.SCREEN_CENTER, 700, 500, 255f);
                DrawBox(game.C_ui_o0, RGame.SCREEN_CENTER, 640, CONTROL_SPACING + 10, 255f);
                DrawBox(game.C_ui_o1,RGame.SCREEN_CENTER - Vector2.up * (CONTROL_SPACING + 11), 640, 1f, 255f);
                DrawBox(game.C_ui_o1,RGame.SCREEN_CENTER + Vector2.up * (CONTROL_SPACING + 11), 640, 1f, 255f);

                c = Color.Lerp(game.C_ui_o2, game.C_ui_hi1, anim_state2);
                switch (game.sub_state)
                {
                    case 2:
                        DrawStringLarge(game.menu_selection < 11 ? "PRESS NEW KEY" : "PRESS NEW BUTTON", position + Vector2.up*6f, 1f, 
                            StringOffset.CENTER, c, 255f);
                        break;
                    case 3:
                        DrawStringLarge("CONFLICT DETECTED", position + Vector2.up * 3f, 1f,
                            StringOffset.CENTER, c, 255f);
                        break;
                }
            }
            
        }
        /// <summary>
        /// Draws a label 400 left of pos in highlight colour when selected, and the bound input 260
        /// right inside a mouse-hit-tested box. The selection index is shared by the label colour,
        /// the hit rect and the box highlight.
        /// </summary>
        public void DrawControlOption(Vector2 pos, string label, string button, int selection)
        {
            Color c = game.menu_selection == selection ? game.C_ui_hi1 : game.C_ui_fg0;
            DrawStringSmall(label, pos - Vector2.right * 400 + Vector2.up * 3, STRING_OFFSET, StringOffset.LEFT, 
                c, 255f);
            SelectAndDrawControlMessageHighlightFade(button,
                pos + Vector2.right * 260f, selection, false);
        }

        /// <summary>
        /// Gamepad mapping screen: six buttons (0 to 5), a name toggle (6) and four axes (7 to 10),
        /// with 45-pixel gaps around the toggle. Below them, two live stick previews show current
        /// axis input.
        /// </summary>
        public void DrawControlsGamepadMenu()
        {
            DrawMenuHeaderAndBackdrop("GAMEPAD CONTROLS");
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);
            Vector2 pos = position - Vector2.up * CONTROL_SPACING * 7.5f + offset;
            DrawControlOption(pos, "MENU: SELECT / GAME: NEXT MUSIC TRACK", game.input.GetGamepadButtonName(0), 0);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "MENU: BACK", game.input.GetGamepadButtonName(1), 1);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "GAME: SWITCH WEAPON", game.input.GetGamepadButtonName(2), 2);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "GAME: BALLISTICS MODE (HOLD)", game.input.GetGamepadButtonName(3), 3);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "GAME: REMOTE BOMB (HOLD)", game.input.GetGamepadButtonName(4), 4);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "GAME: PAUSE", game.input.GetGamepadButtonName(5), 5);
            pos.y += 45;
            DrawControlOption(pos, "SHOW 360 NAMES", game.input.show_360_names ? "ON" : "OFF", 6);
            pos.y += 45;
            DrawControlOption(pos, "MOVE: X-AXIS", game.input.GetGamepadAxisName(0), 7);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "MOVE: Y-AXIS", game.input.GetGamepadAxisName(1), 8);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "FIRE: X-AXIS", game.input.GetGamepadAxisName(2), 9);
            pos.y += CONTROL_SPACING;
            DrawControlOption(pos, "FIRE: Y-AXIS", game.input.GetGamepadAxisName(3), 10);
            pos.y += CONTROL_SPACING;

            DrawStringSmall("PRESS [" + game.input.GetGamepadButtonName(3) + "] TO INVERT CURRENT AXIS", pos + Vector2.up * 3, STRING_OFFSET, StringOffset.CENTER,
                game.C_ui_bg2, 255f);

            pos.y += 70;
            float dist = 45;
            float dist2 = 150f;
            DrawStringSmall("MOVE", pos - Vector2.right * (dist2+1f) + Vector2.up * 1f, 0.65f, StringOffset.CENTER,game.C_ui_bg1, 255f);
            game.DrawSpriteUI(pos - Vector2.right * dist2, dist / 60f, dist / 60f, game.C_ui_bg2, alpha, 12);
            // Live stick preview. It reads the mapped axes through Unity's Input.GetAxis, applies
            // the stored inversion sign, and scales by 45. An axis reading of 0.5 with direction 1
            // moves the dot 22.5 pixels from the centre of a ring drawn at scale 45/60 = 0.75.
            Vector2 dir = Vector2.right * (dist * Input.GetAxis(game.input.left_x_axis) * game.input.left_x_dir) + Vector2.up * (dist * Input.GetAxis(game.input.left_y_axis) * game.input.left_y_dir);
            Color c = Color.Lerp(game.C_ui_o0, game.C_ui_o1, anim_state2);
            game.DrawSpriteUI(pos - Vector2.right * dist2 + dir, 1f /4f, 1f / 4f, c, alpha, 49); 

            DrawStringSmall("FIRE", pos + Vector2.right*(dist2-2f) + Vector2.up * 1f, 0.65f, StringOffset.CENTER, game.C_ui_bg1, 255f);
            game.DrawSpriteUI(pos + Vector2.right*dist2, dist/60f, dist/60f, game.C_ui_bg2, alpha, 12);
            dir = Vector2.right * (dist * Input.GetAxis(game.input.right_x_axis) * game.input.right_x_dir) + Vector2.up * (dist * Input.GetAxis(game.input.right_y_axis) * game.input.right_y_dir);
            game.DrawSpriteUI(pos + Vector2.right * dist2 + dir, 1f/4f, 1f/4f, c, alpha, 49);
            pos.y += 85;
            DrawButtonHintLeft(game.GetButtonPrompt(1) + " - BACK", pos - Vector2.right * 400f);

            // Same modal as the keyboard screen. Sub-states 2 and 4 both show the button prompt,
            // and 3 shows the conflict.
            if (game.sub_state > 1)
            {
                Color c2 = game.C_black;
                DrawBoxGradientUpDown(c2, RGame.SCREEN_CENTER, 700, 500, 255f);
                DrawBox(game.C_ui_o0, RGame.SCREEN_CENTER, 640, CONTROL_SPACING + 10, 255f);
                DrawBox(game.C_ui_o1, RGame.SCREEN_CENTER - Vector2.up * (CONTROL_SPACING + 11), 640, 1f, 255f);
                DrawBox(game.C_ui_o1, RGame.SCREEN_CENTER + Vector2.up * (CONTROL_SPACING + 11), 640, 1f, 255f);

                c2 = Color.Lerp(game.C_ui_o2, game.C_ui_hi1, anim_state2);
                switch (game.sub_state)
                {
                    case 2:
                    case 4:
                        DrawStringLarge("PRESS NEW BUTTON", position + Vector2.up * 3f, 1f,
                            StringOffset.CENTER, c2, 255f);
                        break;
                    case 3:
                        DrawStringLarge("CONFLICT DETECTED", position + Vector2.up * 3f, 1f,
                            StringOffset.CENTER, c2, 255f);
                        break;
                }
            }
            
        }
        /// <summary>
        /// Before drawing, the mouse position can claim this selection index. Disabled (fade) items
        /// and elements that are dying skip the hit test, so they can never be picked with the
        /// mouse. The highlight always comes from game.menu_selection.
        /// </summary>
        public void SelectAndDrawControlMessageHighlightFade(string s, Vector2 pos, int selection, bool fade)
        {
            if(!fade && !fade_die)
                TestMouseInRect(pos, 200, 14, selection);
            bool highlight = game.menu_selection == selection;
            DrawControlMessageHighlightFade(s, pos, highlight, fade);
        }
        /// <summary>
        /// Same as the control variant, with a 250 × 18 half-extent hit box to match the wider
        /// small-message bars.
        /// </summary>
        public void SelectAndDrawSmallMessageHighlightFade(string s, Vector2 pos, int selection, bool fade)
        {
            if (!fade && !fade_die)
                TestMouseInRect(pos, 250, SMALL_STRING*1.5f, selection);
            bool highlight = game.menu_selection == selection;
            DrawSmallMessageHighlightFade(s, pos, highlight, fade);
        }
        /// <summary>
        /// Identical to the previous method except that the highlight follows game.menu_selection2.
        /// This lets a screen keep a second, independent selection, such as the wave or option
        /// list.
        /// </summary>
        public void SelectAndDrawSmallMessageHighlightFade2(string s, Vector2 pos, int selection, bool fade)
        {
            if (!fade && !fade_die)
                TestMouseInRect(pos, 250, SMALL_STRING * 1.5f, selection);
            bool highlight = game.menu_selection2 == selection;
            DrawSmallMessageHighlightFade(s, pos, highlight, fade);
        }
        /// <summary>
        /// Builds a rect centred on pos with half-extents x and y. A hit only writes
        /// game.mouse_menu_selection and never clears it, so with overlapping rects the last one
        /// tested in a frame wins, and a miss leaves the previous value.
        /// </summary>
        public void TestMouseInRect(Vector2 pos, float x, float y, int selection)
        {
            Rect r = new Rect(pos.x - x, pos.y - y, x * 2, y * 2);
            if (r.Contains(game.mouse_position))
            {
                game.mouse_menu_selection = selection;
            }
        }
        /// <summary>
        /// Full-screen backdrop for the enhancement screen: a translucent black panel (alpha
        /// 240/255), a title bar, a count line, and help text shown in single player only.
        /// </summary>
        public void DrawUpgradeBG()
        {
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);
            Color c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, anim_state2);
            DrawBox(c, RGame.SCREEN_CENTER - Vector2.up * 246, 640, 1f, 255f);
            DrawBox(c, RGame.SCREEN_CENTER + Vector2.up * 246, 640, 1f, 255f);

            c = game.C_black;
            DrawBox(c, RGame.SCREEN_CENTER, 640, 245, 240f);
            
            c = game.C_ui_o1;
            DrawBox(c, position - Vector2.up * 219, 640, 22f, 255f);
            c = game.C_ui_o0;
            DrawBox(c, position - Vector2.up * 219 + Vector2.up * 23, 640, 1f, 255f);
            DrawBox(c, position - Vector2.up * 219 - Vector2.up * 23, 640, 1f, 255f);
            c = game.C_black;
            DrawStringLarge("ENHANCEMENTS", position - Vector2.up * 217 - offset * 2f, 1f, StringOffset.CENTER, c, 255f);
            c = game.C_ui_bg3;
            // Singular when exactly one upgrade is offered: 1 gives "SELECT 1 ENHANCEMENT", and
            // any other count adds an S.
            DrawStringSmall("SELECT " + game.total_upgrades + " ENHANCEMENT" + (game.total_upgrades == 1 ? string.Empty : "S"),
                position - Vector2.up * 180 - offset * 1.5f, STRING_OFFSET, StringOffset.CENTER, c, 255f);


            Vector2 fake_pos = position - Vector2.up * 95 + Vector2.right*320 + offset*1.2f;
            
            if (!game.two_player)
            {
                DrawStringSmall("ABOUT ENHANCEMENTS", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                fake_pos.y += 50;
                // Negative challenge values mean wave mode, which gets wave-specific tips. Any
                // challenge gets a general combination example instead.
                if (game.challenge < 0)
                {
                    DrawStringSmall("EXPERIMENT WITH DIFFERENT COMBINATIONS", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                    fake_pos.y += 25;
                    DrawStringSmall("NEW ENHANCEMENT EVERY 10 WAVES (5 MAXIMUM)", fake_pos , STRING_OFFSET, StringOffset.CENTER, c, 255f);
                    fake_pos.y += 25;
                    DrawStringSmall("RECONFIGURE EVERY 5 WAVES", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                    fake_pos.y += 50;
                    DrawStringSmall("RAPID FIRE IS A GOOD 1ST CHOICE", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                    fake_pos.y += 25;
                    DrawStringSmall("OTHER SAFE CHOICES:", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                    fake_pos.y += 25;
                    DrawStringSmall("4-WAY REFLECT OR PULSE SEEKER (NOT BOTH)", fake_pos , STRING_OFFSET, StringOffset.CENTER, c, 255f);
                    fake_pos.y += 25;
                    DrawStringSmall("MEGA BOMBS", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                    fake_pos.y += 25;
                    DrawStringSmall("QUICKEN", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                }
                else
                {
                    DrawStringSmall("EXPERIMENT WITH DIFFERENT COMBINATIONS", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                    fake_pos.y += 25;
                    DrawStringSmall("FINDING A GOOD COMBO IS KEY TO HIGH SCORES", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                    fake_pos.y += 25;
                    DrawStringSmall("EACH CHALLENGE REQUIRES DIFFERENT ENHANCEMENTS", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                    fake_pos.y += 50;
                    DrawStringSmall("EXAMPLE:", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                    fake_pos.y += 25;
                    DrawStringSmall("DOUBLE DAMAGE IS USELESS ON PURSUIT", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                    fake_pos.y += 25;
                    DrawStringSmall("BUT VERY USEFUL ON ENTROPY", fake_pos, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                }
            }
        }
        /// <summary>
        /// One player's enhancement column. Player 0 is laid out on the left, with boxes growing
        /// rightward and offsets added. Player 1 is the mirror image, with boxes growing leftward
        /// and offsets subtracted.
        /// </summary>
        public void DrawUpgradePlayer()
        {
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);
            Color c;
            
            Vector2 fake_pos = position - Vector2.up * 180;

            c = Color.Lerp(game.C_ui_bg1, game.C_ui_o2, anim_state4);
            if(player_index == 0)
            {
                DrawBoxGradientRight(c, fake_pos + offset, 320, 13f, 255f);
                c = game.C_ui_fg1;
                DrawStringSmall(game.player_name, fake_pos +offset - Vector2.right*(320-70), STRING_OFFSET, StringOffset.LEFT, c, 255f);
                fake_pos.x -= 40;
            }
            else
            {
                DrawBoxGradientLeft(c, fake_pos- offset, 320, 13f, 255f);
                c = game.C_ui_fg1;
                DrawStringSmall("PLAYER 2", fake_pos -offset+Vector2.right*(320-70), STRING_OFFSET, StringOffset.RIGHT, c, 255f);
                fake_pos.x += 40;
            }
            fake_pos.y += 32;
            // Nine upgrade rows 37 apart. Each row's slide offset grows by 5 % per row, so row 8
            // travels 1.4 times as far and the list arrives staggered. The cursor only shows while
            // the player is still browsing (state 0).
            for (int i = 0; i < 9; i++)
            {
                DrawUpgradeElement(fake_pos, i, game.player_manager.player[player_index], 
                    game.player_select[player_index] == i && game.player_state[player_index] < 1, player_index == 1, offset*(1f + 0.05f*i));
                fake_pos.y += 37;
            }

            string s1 = string.Empty;
            string s1b = string.Empty;
            string s2 = string.Empty;
            // Picks the hint, the title and the description line for the player's state: 0 shows
            // the description of the highlighted upgrade, 1 asks for confirmation, 2 shows a
            // waiting message. Any other state leaves all three empty.
            switch (game.player_state[player_index])
            {
                case 0:
                    s1 = game.GetButtonPrompt(2) + " - DONE";
                    s1b = game.GetUpgradeDesc1(game.player_select[player_index]);
                    s2 = game.GetUpgradeDesc2(game.player_select[player_index]);
                    break;
                case 1:
                    s1 = game.GetButtonPrompt(2) + " - CONFIRM  " + game.GetButtonPrompt(1) + " - BACK";
                    s1b = "CONFIRM ENHANCEMENTS";
                    s2 = string.Empty;
                    break;
                case 2:
                    s1 = string.Empty;
                    s1b = game.pause_state != 1 ? "RETURNING TO GAME" : "WAITING FOR OTHER PLAYER";
                    s2 = string.Empty;
                    break;

            }

            // Undoes the ±40 shift applied to the name bar, then moves 240 further outward for the
            // hint block.
            fake_pos.y -= 2;
            if (player_index == 0){
                fake_pos.x += 40;
            }else{
                fake_pos.x -= 40;
            }
            if (player_index == 0)
            {
                fake_pos.x -= 240;
                // The hint box is drawn only when there is a hint, so state 2 shows just the text
                // lines.
                if (s1 != string.Empty)
                {
                    c = game.C_ui_o1;
                    DrawBoxGradientRight(c, fake_pos + Vector2.right * 200f - Vector2.up * 13f + offset, 300f, 1f, 255f);
                    DrawBoxGradientRight(c, fake_pos + Vector2.right * 200f + Vector2.up * 13f + offset, 300f, 1f, 255f);
                    c = game.C_ui_o0;
                    DrawBoxGradientRight(c, fake_pos + Vector2.right * 200f + Vector2.up * 0f + offset, 300f, SMALL_STRING, 255f);
                    c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, 0.2f + anim_state2 * 0.6f);
                    DrawStringSmall(s1, fake_pos + offset + Vector2.up*1f, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                }
                c = game.C_ui_fg0;
                fake_pos.y += 27;
                DrawStringSmall(s1b, fake_pos + offset, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                fake_pos.y += 24;
                DrawStringSmall(s2, fake_pos + offset, STRING_OFFSET, StringOffset.LEFT, c, 255f);
            }
            else
            {
                fake_pos.x += 240;
                if (s1 != string.Empty)
                {
                    c = game.C_ui_o1;
                    DrawBoxGradientLeft(c, fake_pos - Vector2.right * 200f - Vector2.up * 13f - offset, 300f, 1f, 255f);
                    DrawBoxGradientLeft(c, fake_pos - Vector2.right * 200f + Vector2.up * 13f - offset, 300f, 1f, 255f);
                    c = game.C_ui_o0;
                    DrawBoxGradientLeft(c, fake_pos - Vector2.right * 200f + Vector2.up * 0f - offset, 300f, SMALL_STRING, 255f);
                    c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, 0.2f + anim_state2 * 0.6f);
                    DrawStringSmall(s1, fake_pos - offset + Vector2.up*1f, STRING_OFFSET, StringOffset.RIGHT, c, 255f);
                }
                c = game.C_ui_fg0;

                fake_pos.y += 27f;
                DrawStringSmall(s1b, fake_pos - offset, STRING_OFFSET, StringOffset.RIGHT, c, 255f);
                fake_pos.y += 24f;
                DrawStringSmall(s2, fake_pos - offset, STRING_OFFSET, StringOffset.RIGHT, c, 255f);
            }

        }
        /// <summary>
        /// One upgrade row. Owned upgrades get framed bars and a second icon layer; others get a
        /// single bar. Selection switches both to pulsing highlight colours. Icons are drawn only
        /// on the unflipped (player 0) side.
        /// </summary>
        public void DrawUpgradeElement(Vector2 pos, int u, Player p, bool selected, bool flipped, Vector2 offset)
        {
            // The hit rect is centred at pos + offset whichever side is drawn, and is skipped
            // while the element is dying.
            if(!fade_die)
                TestMouseInRect(pos + offset, 280, 17, u);
            bool has_upgrade = false;
            if (p.upgrades[u])
                has_upgrade = true;
            Color c, c2, c3;
            if(has_upgrade)
            {
                if (selected)
                {
                    c = game.C_ui_o2;
                    c2 = game.C_ui_o1;
                    c3 = Color.Lerp(game.C_ui_o2, game.C_ui_hi2, 0.5f + anim_state2*0.5f);
                }
                else
                {
                    c = game.C_ui_bg4; 
                    c2 = game.C_ui_fg1;
                    c3 = game.C_ui_fg2;
                }
                if (!flipped)
                {
                    DrawBoxGradientRight(c, pos + offset, 280, 15f, 255f);
                    DrawBoxGradientRight(c2, pos + offset + Vector2.up* 16, 280, 1f, 255f);
                    DrawBoxGradientRight(c2, pos + offset - Vector2.up * 16, 280f, 1f, 255f);
                    DrawStringSmall(game.upgrade_names[u], pos - Vector2.right * 200 + offset+Vector2.up, 1f, StringOffset.LEFT, c3, 255f);
                    game.DrawQuadUI(pos + offset - Vector2.right* 220, 10, 10, c3, alpha*0.75f, 48);
                    game.DrawQuadUI(pos + offset - Vector2.right* 220, 11, 11, c3, alpha, 49);
                }
                else
                {
                    DrawBoxGradientLeft(c, pos - offset, 280, 15f, 255f);
                    DrawBoxGradientLeft(c2, pos - offset + Vector2.up * 16, 280f, 1f, 255f);
                    DrawBoxGradientLeft(c2, pos - offset - Vector2.up * 16, 280f, 1f, 255f);
                    DrawStringSmall(game.upgrade_names[u], pos + Vector2.right * 200 - offset + Vector2.up, 1f, StringOffset.RIGHT, c3, 255f);
                }
            }
            else{
                if(selected){
                    c = game.C_ui_o1;
                    c2 = game.C_ui_o1;
                    c3 = Color.Lerp(game.C_ui_o1, game.C_ui_hi1, 0.5f + anim_state2*0.5f);
                }else{
                    c = game.C_ui_bg3; c2 = game.C_ui_bg4;
                    c3 = game.C_ui_fg1;
                }
                if(!flipped){
                    DrawBoxGradientRight(c, pos+offset, 280, 15f, 255f);
                    DrawStringSmall(game.upgrade_names[u], pos - Vector2.right* 200f + offset + Vector2.up, STRING_OFFSET, StringOffset.LEFT, c3, 255f);
                    game.DrawQuadUI(pos + offset - Vector2.right* 220f, 10, 10, c3, alpha*0.75f, 48);
                }else{
                    DrawBoxGradientLeft(c, pos - offset, 280, 15f, 255f);
                    DrawStringSmall(game.upgrade_names[u], pos + Vector2.right* 200f - offset + Vector2.up, STRING_OFFSET, StringOffset.RIGHT, c3, 255f);
                }
            }
        }
        /// <summary>
        /// Wave-mode start screen. The left column has ten start-wave buttons 43 apart, and waves
        /// beyond the highest unlocked index are faded and cannot be clicked. The right column is a
        /// ten-row scoreboard page with filter and paging hints and a status line.
        /// </summary>
        public void DrawWaveSelect()
        {
            DrawMenuBackdrop();

            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);
            Color c;
            c = game.C_ui_fg0;
            DrawBox(c, position - Vector2.up * 280, 640, 22f, 255f);
            c = game.C_ui_fg2;
            DrawBox(c, position - Vector2.up * 280 + Vector2.up * 23, 640, 1f, 255f);
            DrawBox(c, position - Vector2.up * 280 - Vector2.up * 23, 640, 1f, 255f);
            c = game.C_black;
            DrawStringLarge("WAVES", position - Vector2.up * (278) + Vector2.right * 240 - offset*STRING_OFFSET, 1, StringOffset.CENTER, c, 255f);

            Vector2 fake_pos = position + Vector2.right*-420 - Vector2.up*5;
            Vector2 fake_pos2 = Vector2.up*43;
            for (int i = 0; i < 10; i++)
            {
                // Button i sits at (i - 4) × 43 from the column anchor, so the buttons span from
                // 172 above to 215 below it. The mouse hit test is skipped for locked entries
                // because fade is true for them.
                SelectAndDrawSmallMessageHighlightFade2("WAVE " + game.start_wave[i].ToString(), fake_pos + fake_pos2*(-4 + i) + offset * 1.4f,
                    i, i > game.HighestWaveSelection());
            }            
            c = game.C_ui_bg0;
            DrawBoxGradientRight(c, position - Vector2.up * 280 - Vector2.right*400 + offset*1.2f, 240, 16f, 255f);
            c = game.C_ui_fg2;
            DrawStringSmall("PLAYER: " + game.player_name, position - Vector2.up * (279) - Vector2.right*530 + offset*1.2f, 1, StringOffset.LEFT, c, 255f);

            c = game.C_ui_bg4;
            DrawStringSmall("STARTING WAVE", fake_pos - fake_pos2*5 + offset + Vector2.up*10, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            DrawButtonHintLeft(game.GetButtonPrompt(1) + " - BACK", fake_pos + fake_pos2*6 + offset);

            fake_pos = position + Vector2.right*(240) - Vector2.up*5;
            fake_pos2 = Vector2.up*43;
            // Reused for the scoreboard, which slides in from the right and travels 800 rather
            // than 500.
            offset.x = 800*anim_state3;

            c = Color.Lerp(game.C_ui_fg0, game.C_ui_fg1, game.scoreboard_change_fade);
            Color c2 = Color.Lerp(game.C_ui_fg1, game.C_ui_fg2, game.scoreboard_change_fade);
            Color c3 = Color.Lerp(game.C_ui_o2, game.C_ui_hi2, game.scoreboard_change_fade);
            for (int i = 0; i < 10; i++)
            {
                if(i%2 == 1)
                    DrawBoxGradientLeft(game.C_ui_bg1, fake_pos + fake_pos2*(-4 + i) - Vector2.right*0 + offset, 400, 21, 255f);
                // Rank shown is the row rank plus ten per page: rank 3 on page 2 shows 23. Rows
                // with a score of 0 or below show no rank at all.
                DrawStringSmall(game.sb_scores[i] <= 0 ? string.Empty :
                                (game.sb_rank[i] + game.sb_page * 10).ToString(),
                                fake_pos + fake_pos2*(-4 + i) - Vector2.right*360 + offset, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                DrawStringSmall(game.sb_names[i], fake_pos + fake_pos2*(-4 + i) - Vector2.right*330 + offset, STRING_OFFSET, StringOffset.LEFT, c2, 255f);
                DrawStringSmall(game.ConvertToScore(game.sb_scores[i]), fake_pos + fake_pos2*(-4 + i) + Vector2.right*200 + offset, 1, StringOffset.RIGHT, c3, 255f);
                DrawStringSmall(game.sb_extras[i], fake_pos + fake_pos2*(-4 + i) + Vector2.right*270 + offset, STRING_OFFSET, StringOffset.RIGHT, c, 255f);
            }

            DrawBoxGradientLeft(game.C_ui_fg1, fake_pos + fake_pos2 * (-5) - Vector2.right * 0 + offset, 400, 16f, 255f);
            DrawBoxGradientLeft(game.C_ui_o1, fake_pos + fake_pos2 * (-5) - Vector2.up*17 + offset, 400, 1f, 255f);
            DrawBoxGradientLeft(game.C_ui_o1, fake_pos + fake_pos2 * (-5) + Vector2.up*17 + offset, 400, 1f, 255f);
            c = game.C_black;
            // Scoreboard title alpha follows 1 - slide factor, so it fades in separately from the
            // global fade.
            DrawStringSmall(game.GetScoreboardName(game.sb_state), fake_pos - fake_pos2*5 + offset*0.5f + Vector2.up * 1f, 1f, StringOffset.CENTER, c, 255f*(1f - anim_state3));
            
            c = game.C_ui_o1;
            DrawBoxGradientLeft(c, fake_pos + fake_pos2*6 + offset*1.2f - Vector2.up*13, 400, 1f, 255f);
            DrawBoxGradientLeft(c, fake_pos + fake_pos2*6 + offset*1.2f + Vector2.up*13, 400, 1f, 255f);
            c = game.C_ui_o0;
            DrawBoxGradientLeft(c, fake_pos + fake_pos2*6 + offset*1.2f + Vector2.up*0, 400, SMALL_STRING, 255f);
            c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, 0.2f + anim_state2*0.6f);
            DrawStringSmall(game.GetButtonPrompt(2) + " - FILTER", fake_pos + fake_pos2 * 6 - Vector2.right * 150 + offset*1.2f + Vector2.up, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            DrawStringSmall("[Left/Right] - PAGE UP/DOWN", fake_pos + fake_pos2 * 6 + Vector2.right * 150 + offset * 1.2f + Vector2.up, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            MaybeDrawSBStatus();
        }
        /// <summary>
        /// Footer note plus a status banner. anim_state4 rises at 10 per unit of FRAMETIME while
        /// sb_status is non-empty, and the WAVE_SELECT and CHALLENGE_SELECT Update branch lowers it
        /// at 2 per unit. The banner therefore appears in about 0.1 and fades out over about 0.5
        /// once the status clears.
        /// </summary>
        public void MaybeDrawSBStatus()
        {
            Vector2 p = RGame.SCREEN_CENTER + Vector2.up * 294;
            DrawStringSmall("GLOBAL SCOREBOARDS MAY TAKE A SHORT WHILE TO UPDATE WITH NEW SCORES", p+Vector2.up, STRING_OFFSET, StringOffset.CENTER, game.C_ui_bg2, 255f);
            if (game.sb_status != string.Empty)
            {
                anim_state4 = Mathf.Min(1f, anim_state4 + RGame.FRAMETIME * 10f);
            }
            
            if(anim_state4 > 0f)
            {
                p = RGame.SCREEN_CENTER + Vector2.up * 294;
                Color c = game.C_black;
                DrawBoxGradientLeftRight(game.C_ui_o0, p, 700f, 18f, 255f * anim_state4);
                DrawBox(game.C_ui_o1, p - Vector2.up * 19, 640, 1f, 255f * anim_state4);
                DrawBox(game.C_ui_o1, p + Vector2.up * 19, 640, 1f, 255f * anim_state4);

                c = Color.Lerp(game.C_ui_o2, game.C_ui_hi1, anim_state2);
                DrawStringSmall(game.sb_status, p + Vector2.up*1, 1f, StringOffset.CENTER, c, 255f*anim_state4);
            }
        }
        /// <summary>
        /// Challenge counterpart of the wave screen. Each challenge takes two rows (its button,
        /// then its best score and extra text), and the header shows the challenge that is
        /// currently selected. It shares the scoreboard layout and status banner.
        /// </summary>
        public void DrawChallengeSelect()
        {
            DrawMenuBackdrop();

            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);
            Color c;
            c = game.C_ui_fg0;
            DrawBox(c, position - Vector2.up * 280, 640, 22f, 255f);
            c = game.C_ui_fg2;
            DrawBox(c, position - Vector2.up * 280 + Vector2.up * 23, 640, 1f, 255f);
            DrawBox(c, position - Vector2.up * 280 - Vector2.up * 23, 640, 1f, 255f);
            c = game.C_black;
            DrawStringLarge(game.GetChallengeName(game.menu_selection2), position - Vector2.up * (278) + Vector2.right * 240 - offset * STRING_OFFSET, 1, StringOffset.CENTER, c, 255f);

            Vector2 fake_pos = position + Vector2.right * -420 - Vector2.up * 5;
            Vector2 fake_pos2 = Vector2.up * 43;

            string s1 = string.Empty;
            c = game.C_ui_o1;
            for (int i = 0; i < RGame.CHALLENGES; i++)
            {
                // Challenge i's button sits at row 2i - 4 and its score line at row 2i - 3, so the
                // buttons interleave with their scores. None of them are ever disabled.
                SelectAndDrawSmallMessageHighlightFade2(game.GetChallengeName(i), fake_pos + fake_pos2 * (-4 + i*2) + offset * 1.4f, i, false);
                s1 = game.ConvertToScore(game.challenge_scores[i]) + " - " + game.challenge_extra[i];
                DrawStringSmall(s1, fake_pos + fake_pos2 * (-3 + i*2) - Vector2.up * 4 + offset * 1.2f, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            }
            c = game.C_ui_bg0;
            DrawBoxGradientRight(c, position - Vector2.up * 280 - Vector2.right * 400 + offset * 1.2f, 240, 16f, 255f);
            c = game.C_ui_fg2;
            DrawStringSmall("PLAYER: " + game.player_name, position - Vector2.up * (279) - Vector2.right * 530 + offset * 1.2f, 1, StringOffset.LEFT, c, 255f);

            c = game.C_ui_bg4;
            DrawStringSmall("CHALLENGE SELECT", fake_pos - fake_pos2 * 5 + offset + Vector2.up * 10, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            DrawButtonHintLeft(game.GetButtonPrompt(1) + " - BACK", fake_pos + fake_pos2 * 6 + offset);

            fake_pos = position + Vector2.right * (240) - Vector2.up * 5;
            fake_pos2 = Vector2.up * 43;
            offset.x = 800 * anim_state3;

            c = Color.Lerp(game.C_ui_fg0, game.C_ui_fg1, game.scoreboard_change_fade);
            Color c2 = Color.Lerp(game.C_ui_fg1, game.C_ui_fg2, game.scoreboard_change_fade);
            Color c3 = Color.Lerp(game.C_ui_o2, game.C_ui_hi2, game.scoreboard_change_fade);

            for (int i = 0; i < 10; i++)
            {
                if (i % 2 == 1)
                    DrawBoxGradientLeft(game.C_ui_bg1, fake_pos + fake_pos2 * (-4 + i) - Vector2.right * 0 + offset, 400, 21, 255f);
                DrawStringSmall(game.sb_scores[i] <= 0 ? string.Empty :
                                (game.sb_rank[i] + game.sb_page * 10).ToString(),
                                fake_pos + fake_pos2 * (-4 + i) - Vector2.right * 360 + offset, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                DrawStringSmall(game.sb_names[i], fake_pos + fake_pos2 * (-4 + i) - Vector2.right * 330 + offset, STRING_OFFSET, StringOffset.LEFT, c2, 255f);
                DrawStringSmall(game.ConvertToScore(game.sb_scores[i]), fake_pos + fake_pos2 * (-4 + i) + Vector2.right * 200 + offset, 1, StringOffset.RIGHT, c3, 255f);
                DrawStringSmall(game.sb_extras[i], fake_pos + fake_pos2 * (-4 + i) + Vector2.right * 270 + offset, STRING_OFFSET, StringOffset.RIGHT, c, 255f);
            }

            DrawBoxGradientLeft(game.C_ui_fg1, fake_pos + fake_pos2 * (-5) - Vector2.right * 0 + offset, 400, 16f, 255f);
            DrawBoxGradientLeft(game.C_ui_o1, fake_pos + fake_pos2 * (-5) - Vector2.up * 17 + offset, 400, 1f, 255f);
            DrawBoxGradientLeft(game.C_ui_o1, fake_pos + fake_pos2 * (-5) + Vector2.up * 17 + offset, 400, 1f, 255f);
            c = game.C_black;
            DrawStringSmall(game.GetScoreboardName(game.sb_state), fake_pos - fake_pos2 * 5 + offset * 0.5f + Vector2.up * 1f, 1f, StringOffset.CENTER, c, 255f * (1f - anim_state3));

            c = game.C_ui_o1;
            DrawBoxGradientLeft(c, fake_pos + fake_pos2 * 6 + offset * 1.2f - Vector2.up * 13, 400, 1f, 255f);
            DrawBoxGradientLeft(c, fake_pos + fake_pos2 * 6 + offset * 1.2f + Vector2.up * 13, 400, 1f, 255f);
            c = game.C_ui_o0;
            DrawBoxGradientLeft(c, fake_pos + fake_pos2 * 6 + offset * 1.2f + Vector2.up * 0, 400, SMALL_STRING, 255f);
            c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, 0.2f + anim_state2 * 0.6f);
            DrawStringSmall(game.GetButtonPrompt(2) + " - FILTER", fake_pos + fake_pos2 * 6 - Vector2.right * 150 + offset * 1.2f + Vector2.up, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            DrawStringSmall("[Left/Right] - PAGE UP/DOWN", fake_pos + fake_pos2 * 6 + Vector2.right * 150 + offset * 1.2f + Vector2.up, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            MaybeDrawSBStatus();
        }
        
        /// <summary>
        /// Shadowed large text. Its colour blends from blue to yellow by anim_state4, which the
        /// LEVEL_UP Update branch leaves unchanged, so it keeps whatever value was set outside
        /// Update.
        /// </summary>
        public void DrawLevelUp()
        {
            Color c = game.C_blue4;
            c = Color.Lerp(c, game.C_yellow6, anim_state4);
            Color c2 = game.C_orange3;
            DrawStringLargeShadow(display_string, position + Vector2.up * 5f, 1f, StringOffset.CENTER, c,c2, 255f);
        }
        /// <summary>
        /// In-game HUD along the arena's top and bottom edges. The top shows the wave or challenge
        /// name, a progress bar with text, lives and the next extra life. The bottom shows the
        /// score, best marker, multiplier and profile; practice mode shows a label instead. Text
        /// slides in from the right.
        /// </summary>
        public void DrawLevelProgress()
        {
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (+500 * anim_state3);
            
            Color c;
            c = game.C_ui_bg1;
            DrawBoxGradientLeft(c, position - Vector2.up * (game.arena_height * 0.5f - 22), game.arena_width * 0.5f, 22f, 255f);
            c = Color.Lerp(game.C_ui_bg3, game.C_ui_fg2, game.wave_change_fade);
            DrawStringLarge(game.challenge < 0 ? "WAVE " + game.wave_num.ToString() : game.GetChallengeName(game.challenge) , 
                position - Vector2.up * (game.arena_height * 0.5f - 26) - offset*1.2f, STRING_OFFSET, StringOffset.CENTER, c, 255f);

            string s;
            float bar_fill, c_shake;
            
            // Challenges fill the bar with the remaining timer as a fraction of CHALLENGE_TIME,
            // and the text pulses under 10. Wave mode fills it with kills over the kill goal. This
            // is float division, so a goal of 0 yields Infinity or NaN rather than an exception.
            if (game.challenge > ChallengeType.NOT_CHALLENGE)
            {
                s = game.FloatToStringTime(game.c_timer);
                bar_fill = game.c_timer/RGame.CHALLENGE_TIME;
                c_shake = game.c_timer < 10 ? anim_state2 : 0f;
            }
            else
            {
                s = game.enemies_killed.ToString() + "/" + game.d_kill_goal.ToString();
                bar_fill = (float)game.enemies_killed/(float)game.d_kill_goal;
                c_shake = game.score_recent_fade;
            }
            Vector2 fake_pos = position - Vector2.up * (game.arena_height*0.5f - 58);

            c = game.C_ui_bg2;
            DrawBox(c, fake_pos, 300, SMALL_STRING, 255f);
            c = game.C_black;
            DrawBox(c, fake_pos, 300 - 2, 10, 255f);
            c = game.C_ui_bg1;
            // The inner fill spans (300 - 4) × bar_fill as a half-width. For example, 15 of 60
            // kills gives 0.25 and a half-width of 74.
            DrawBox(c, fake_pos, (300 - 4) * bar_fill, 8, 255f);
            c = Color.Lerp(game.C_ui_bg4, game.C_ui_fg1, c_shake);
            DrawStringSmall(s, fake_pos + Vector2.up*1f + offset*0.6f, STRING_OFFSET, StringOffset.CENTER, c, 255f);

            
            fake_pos = position - Vector2.up*(game.arena_height*0.5f - 58) + Vector2.right*(game.arena_width*0.5f-220);
            c = game.C_ui_bg0;
            DrawBoxGradientLeft(c, fake_pos, 220, SMALL_STRING, 255f);
            if(game.num_lives > 0)
                c = game.C_ui_fg0;
            else
                c = game.C_ui_o1;
            // Singular label only for exactly one life. It is shown in a warning colour when no
            // lives remain.
            DrawStringSmall(game.num_lives.ToString() + (game.num_lives == 1 ? " LIFE" : " LIVES") + " REMAINING", 
                fake_pos + Vector2.right*210 + Vector2.up*1f + offset*0.6f, STRING_OFFSET, StringOffset.RIGHT, c, 255f);
            if (!game.practice && game.challenge < 0)
            {
                fake_pos.y += 25;
                DrawSmallStatsRight("NEXT 1UP", game.ConvertToScore(game.next_life_score), fake_pos, 110, 200*anim_state3);
            }
            
            c = game.C_ui_bg1;
            fake_pos = position + Vector2.up * (game.arena_height * 0.5f - 22);
            DrawBoxGradientRight(c, fake_pos, game.arena_width * 0.5f, 22f, 255f);

            if(game.practice)
            {
                c = game.C_ui_bg2;
                DrawStringLarge("PRACTICE", fake_pos + Vector2.up*4f - offset*1.2f, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            }else{
                c = Color.Lerp(game.C_ui_bg3, game.C_ui_fg0, game.score_recent_fade);
                s = game.ConvertToScore(game.score_total);
                DrawStringLarge(s, fake_pos + Vector2.up*2f - offset*1.2f, STRING_OFFSET, StringOffset.CENTER, c, 255f);

                // BEST appears when the stored best equals the running total and is positive,
                // meaning this run currently holds the best score.
                if (game.player_score == game.score_total && game.score_total > 0)
                {
                    c = game.C_ui_bg3;
                    DrawStringSmall("BEST", fake_pos + Vector2.up*1 - offset - Vector2.right*570, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                }

                fake_pos = position + Vector2.up * (game.arena_height * 0.5f - 58) - Vector2.right*(game.arena_width*0.5f-220);
                
                c = game.C_ui_bg0;
                DrawBoxGradientRight(c, fake_pos, 220, SMALL_STRING, 255f);
                c = Color.Lerp(game.C_ui_bg4, game.C_ui_fg2, game.score_mult_fade);
                // Formats score_multiplier as tenths: the value divided by 10, a dot, then the
                // remainder mod 10. For an integer 25 this prints "2.5x MULTIPLIER".
                DrawStringSmall((game.score_multiplier/10) + "." + (game.score_multiplier%10) + "x MULTIPLIER", fake_pos - Vector2.right*210 + Vector2.up*1f + offset*0.6f, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                
                fake_pos.y -= 26;
                DrawSmallStatsLeft("BEST SCORE", game.ConvertToScore(game.player_score), fake_pos, 110, 200 * anim_state3);
                fake_pos.y -= 24;
                DrawSmallStatsLeft("PROFILE", game.player_name, fake_pos, 110, 200 * anim_state3);
            }
        }
        /// <summary>
        /// A player's weapon panel, then the list of that player's upgrades. A live player shows
        /// two weapon rows, each in one of three states: active (weapon_type 0 or 1), available
        /// (enabled but inactive) or black text. A dead player shows DEAD, plus a respawn hint
        /// while lives remain.
        /// </summary>
        public void DrawWeaponSlot(Vector2 pos, int p_num, string s)
        {
            Color c;
            if(game.player_manager.player[p_num].alive)
            {
            c = Color.Lerp(game.C_ui_bg1, game.C_ui_fg2, game.player_manager.player[p_num].switch_weapon_fade);
            DrawBox(c, pos , 59, 24, 255f);
            pos.y -= SMALL_STRING;
            c = game.C_ui_bg2;
            DrawStringSmall(s, pos - Vector2.up*LARGE_STRING, 0.65f, StringOffset.CENTER, c, 255f);
            if(game.player_manager.player[p_num].weapon_type == 0)
            {
                c = game.C_ui_bg4;
                DrawBox(c, pos, 58, 11, 255f);
                c = game.C_ui_bg1;
                if(p_num == 0)
                    DrawBoxGradientLeft(c, pos, 57, 10, 255f);
                else
                    DrawBoxGradientRight(c, pos, 57, 10, 255f);
                c = game.C_ui_fg0;
            }else if(game.w_spread_enabled){
                c = game.C_ui_bg0;
                DrawBox(c, pos, 58, 11, 255f);
                c = game.C_ui_bg3;
            }else{
                c = game.C_black;
            }
            DrawStringSmall("4-WAY", pos + Vector2.up*1, 0.65f, StringOffset.CENTER, c, 255f);
            pos.y += 23;
            if (game.player_manager.player[p_num].weapon_type == 1)
            {
                c = game.C_ui_bg4;
                DrawBox(c, pos, 58, 11, 255f);
                c = game.C_ui_bg1;
                if (p_num == 0)
                    DrawBoxGradientLeft(c, pos, 57, 10, 255f);
                else
                    DrawBoxGradientRight(c, pos, 57, 10, 255f);
                c = game.C_ui_fg0;
            }
            else if (game.w_vulcan_enabled)
            {
                c = game.C_ui_bg0;
                DrawBox(c, pos, 58, 11, 255f);
                c = game.C_ui_bg3;
            }
            else
            {
                c = game.C_black;
            }
            DrawStringSmall("PULSE", pos + Vector2.up * 1, 0.65f, StringOffset.CENTER, c, 255f);
            pos.y += 22;
            c = game.C_ui_bg2;
            DrawStringSmall("RB/LB - CHANGE", pos, 0.65f, StringOffset.CENTER, c, 255f);
            }
            else
            {


                c = game.C_ui_bg2;
                if (p_num == 0)
                {
                    DrawBoxGradientRight(c, pos, 59, 24, 255f);
                }
                else
                {
                    DrawBoxGradientLeft(c, pos, 59, 24, 255f);
                }
                pos.y -= SMALL_STRING;
                c = game.C_ui_bg2;
                DrawStringSmall(s, pos - Vector2.up * LARGE_STRING, 0.65f, StringOffset.CENTER, c, 255f);
                pos.y += SMALL_STRING;
                c = game.C_ui_bg3;
                DrawStringSmall("DEAD", pos + Vector2.up * 1, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                pos.y += 33;
                if (game.num_lives > 0)
                {
                    c = game.C_ui_bg2;
                    DrawStringSmall("A - RESPAWN", pos, 0.65f, StringOffset.CENTER, c, 255f);
                }
            }
            // Lists the player's upgrade names 19 apart, skipping empty slots. The loop runs up to
            // game.total_upgrades, so upgrade_names needs at least that many entries. Player 0's
            // bars grow to the right and player 1's mirror to the left.
            pos.y += 33;
            if (p_num == 0)
            {
                for (int i = 0; i < game.total_upgrades; i++)
                {
                    if (game.player_manager.player[p_num].upgrade_names[i] != string.Empty)
                    {
                        c = game.C_ui_bg1;
                        
                        DrawBoxGradientRight(c, pos, 60, 9, 255f);
                        c = game.C_ui_bg3;
                        DrawStringSmall(game.player_manager.player[p_num].upgrade_names[i], pos - Vector2.right*55 + Vector2.up * 1, 0.65f, StringOffset.LEFT, c, 255f);
                        pos.y += 19;
                    }
                }
            }
            else
            {
                for (int i = 0; i < game.total_upgrades; i++)
                {
                    if (game.player_manager.player[p_num].upgrade_names[i] != string.Empty)
                    {
                        c = game.C_ui_bg1;
                        
                        DrawBoxGradientLeft(c, pos, 60, 9, 255f);
                        c = game.C_ui_bg3;
                        DrawStringSmall(game.player_manager.player[p_num].upgrade_names[i], pos + Vector2.right * 55 + Vector2.up * 1, 0.65f, StringOffset.RIGHT, c, 255f);
                        pos.y += 19;
                    }
                }
            }
            
        }

        /// <summary>
        /// Label and value pair, with the label right-aligned and the value left-aligned around
        /// pos. width2 shifts the text and framing lines so the pair can slide; callers pass 200 ×
        /// slide factor, which is 0 once fully visible.
        /// </summary>
        public void DrawSmallStatsLeft(string s1, string s2, Vector2 pos, float width, float width2)
        {
            Color c = game.C_ui_bg0;
            DrawBoxGradientRight(c, pos + Vector2.right * (width + width2), width, 11, 255f);
            DrawBox(c, pos - Vector2.right *(width - width2) + Vector2.up * 10, width + width2, 1f, 255f);
            DrawBox(c, pos - Vector2.right *(width - width2) - Vector2.up * 10, width + width2, 1f, 255f);
            c = game.C_ui_bg2;
            DrawStringSmall(s1, pos - Vector2.right * (3f - width2) + Vector2.up * 1, 0.65f, StringOffset.RIGHT, c, 255f);
            c = game.C_ui_bg3;
            DrawStringSmall(s2, pos + Vector2.right * (3f + width2) + Vector2.up * 1, 0.65f, StringOffset.LEFT, c, 255f);
        }
        /// <summary>
        /// Mirror of the left variant: the gradient lines come from the left, the filled box sits
        /// to the right, and width2 shifts the text the other way.
        /// </summary>
        public void DrawSmallStatsRight(string s1, string s2, Vector2 pos, float width, float width2)
        {
            Color c = game.C_ui_bg0;
            
            DrawBoxGradientLeft(c, pos - Vector2.right * (width + width2) + Vector2.up * 10, width, 1f, 255f);
            DrawBoxGradientLeft(c, pos - Vector2.right * (width + width2) - Vector2.up * 10, width, 1f, 255f);
            DrawBox(c, pos + Vector2.right * (width - width2), width + width2, 11, 255f);
            c = game.C_ui_bg2;
            DrawStringSmall(s1, pos - Vector2.right * (3f + width2 ) + Vector2.up * 1, 0.65f, StringOffset.RIGHT, c, 255f);
            c = game.C_ui_bg3;
            DrawStringSmall(s2, pos + Vector2.right * (3f - width2) + Vector2.up * 1, 0.65f, StringOffset.LEFT, c, 255f);
        }

        /// <summary>
        /// Menu bar renderer. A highlighted item moves 5 pixels right, widens to 250 and pulses in
        /// orange with larger text. A faded (disabled) item gets grey bars and black text. Any
        /// other item uses the standard dim style.
        /// </summary>
        public void DrawSmallMessageHighlightFade(string s, Vector2 pos, bool highlight, bool fade)
        {
            Vector2 offset = Vector2.zero;
            Color c;
            if (highlight)
            {
                offset.x += 5;
                c = game.C_ui_o1;
                DrawBoxGradientRight(c, pos + offset - Vector2.up * 19, 250f, 1f, 255f);
                DrawBoxGradientRight(c, pos + offset + Vector2.up * 19, 250f, 1f, 255f);
                c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, 0.3f + anim_state2 * 0.3f);
                DrawBoxGradientRight(c, pos + offset + Vector2.up*0, 250f, 18f, 255f);
                c = Color.Lerp(game.C_ui_o2, game.C_ui_hi2, anim_state2);
                DrawStringSmall(s, pos + offset + Vector2.up*2f - Vector2.right * 150, 1.15f, StringOffset.LEFT, c, 255f);
            }else{
                if (fade)
                {
                    c = game.C_ui_bg1;
                    DrawBoxGradientRight(c, pos + offset - Vector2.up * 19, 240f, 1f, 255f);
                    DrawBoxGradientRight(c, pos + offset + Vector2.up * 19, 240f, 1f, 255f);
                    c = Color.Lerp(game.C_ui_bg2, game.C_ui_bg1, 0.5f);
                    DrawBoxGradientRight(c, pos + offset + Vector2.up * 0, 240f, 18f, 255f);
                    c = game.C_black;
                }
                else
                {
                    c = game.C_ui_bg3;
                    DrawBoxGradientRight(c, pos + offset - Vector2.up * 19, 240f, 1f, 255f);
                    DrawBoxGradientRight(c, pos + offset + Vector2.up * 19, 240f, 1f, 255f);
                    c = game.C_ui_bg1;
                    DrawBoxGradientRight(c, pos + offset + Vector2.up * 0, 240f, 18f, 255f);
                    c = game.C_ui_bg4;
                }
                DrawStringSmall(s, pos + offset + Vector2.up*1.5f - Vector2.right * 150, 1f, StringOffset.LEFT, c, 255f);
                
            }
        }
        /// <summary>
        /// Centred bar for binding and profile names. Highlight with fade gives a filled, pulsing
        /// bar with black text, which the profile menu uses while editing. Highlight alone gives an
        /// outlined pulsing bar. Anything else gives a narrower dim bar. The fade flag has no
        /// effect when the item is not highlighted.
        /// </summary>
        public void DrawControlMessageHighlightFade(string s, Vector2 pos, bool highlight, bool fade)
        {
            Vector2 offset = Vector2.zero;
            Color c;
            if (highlight)
            {
                if (fade)
                {
                    c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, 0.3f + anim_state2 * 0.3f);
                    DrawBoxGradientLeftRight(c, pos + offset - Vector2.up * 15, 210f, 1f, 255f);
                    DrawBoxGradientLeftRight(c, pos + offset + Vector2.up * 15, 210f, 1f, 255f);
                    c = Color.Lerp(game.C_ui_o2, game.C_ui_hi2, anim_state2);
                    DrawBoxGradientLeftRight(c, pos + offset + Vector2.up * 0, 210f, 14f, 255f);
                    c = game.C_black0;
                                      
                    DrawStringSmall(s, pos + offset + Vector2.up * 1.5f, 1f, StringOffset.CENTER, c, 255f);
                }
                else
                {

                    c = game.C_ui_o1;
                    DrawBoxGradientLeftRight(c, pos + offset - Vector2.up * 13, 210f, 1f, 255f);
                    DrawBoxGradientLeftRight(c, pos + offset + Vector2.up * 13, 210f, 1f, 255f);
                    c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, 0.3f + anim_state2 * 0.3f);
                    DrawBoxGradientLeftRight(c, pos + offset + Vector2.up * 0, 210f, SMALL_STRING, 255f);
                    c = Color.Lerp(game.C_ui_o2, game.C_ui_hi2, anim_state2);
                    DrawStringSmall(s, pos + offset + Vector2.up * 1.5f, 1f, StringOffset.CENTER, c, 255f);
                }
            }
            else
            {
                c = game.C_ui_bg3;
                DrawBoxGradientLeftRight(c, pos + offset - Vector2.up * 13, 200f, 1f, 255f);
                DrawBoxGradientLeftRight(c, pos + offset + Vector2.up * 13, 200f, 1f, 255f);
                c = game.C_ui_bg1;
                DrawBoxGradientLeftRight(c, pos + offset + Vector2.up * 0, 200f, SMALL_STRING, 255f);
                c = game.C_ui_bg4;
                DrawStringSmall(s, pos + offset + Vector2.up * 1f, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            }
        }
        /// <summary>
        /// Centred small text with a shadow, in orange blended toward a lighter shade by at most
        /// half of the pulse.
        /// </summary>
        public void DrawSmallMessage(string s, Vector2 pos)
        {
            Color c = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2 * 0.5f);
            Color c2 = game.C_orange2;
            DrawStringSmallShadow(s, pos + Vector2.up*1, 1f, StringOffset.CENTER, c, c2, 255f);
        }
        /// <summary>
        /// Mode selection screen with two options. NORMAL (0) is always selectable. PRACTICE (1) is
        /// disabled in challenges or when wave_num is 40 or more, and its description greys out
        /// when wave_num is 40 or more. Each option has four lines of description text chosen by
        /// mode.
        /// </summary>
        public void DrawDifficultySelect()
        {
            DrawMenuBackdrop();

            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);
            Color c;
            c = game.C_ui_fg0;
            DrawBox(c, position - Vector2.up * 280, 640, 22f, 255f);
            c = game.C_ui_fg2;
            DrawBox(c, position - Vector2.up * 280 + Vector2.up * 23, 640, 1f, 255f);
            DrawBox(c, position - Vector2.up * 280 - Vector2.up * 23, 640, 1f, 255f);
            c = game.C_black;
            DrawStringLarge(game.challenge < 0 ? "WAVES":game.GetChallengeName(game.challenge), 
                position - Vector2.up * (278) + offset*STRING_OFFSET, 1, StringOffset.CENTER, c, 255f);

            Vector2 fake_pos = position - Vector2.right*400;
            c = game.C_ui_fg1;
            DrawBoxGradientRight(c, fake_pos - Vector2.up * 180 + Vector2.right * 0 + offset, 350, 16f, 255f);
            c = game.C_ui_fg2;
            DrawBoxGradientRight(c, fake_pos - Vector2.up * 180 + Vector2.right * 0 + Vector2.up * 17 + offset, 350, 1f, 255f);
            DrawBoxGradientRight(c, fake_pos - Vector2.up * 180 + Vector2.right * 0 - Vector2.up * 17 + offset, 350, 1f, 255f);
            c = game.C_black;
            DrawStringSmall("DIFFICULTY SELECTION", fake_pos - Vector2.up * (179) + offset, 1, StringOffset.CENTER, c, 255f);
            SelectAndDrawSmallMessageHighlightFade("NORMAL", fake_pos - Vector2.up * (180 - 60) + offset * 1.2f, 0, false);

            // Offsets for the description text are built relative to fake_pos; each line steps by
            // 2 × 12 + 2 = 26.
            Vector2 fake_pos2 = Vector2.up * -80 + offset * 1.4f;
            fake_pos2.x -= 100;
            c = game.C_ui_fg0;
            if (game.challenge > ChallengeType.NOT_CHALLENGE)
            {
                DrawStringSmall("FULL GAMEPLAY SPEED AND SCORING SYSTEM", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                fake_pos2.y += SMALL_STRING * 2 + 2;
                DrawStringSmall("2 MINUTES OF INCREASING DIFFICULTY AND SPEED", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                fake_pos2.y += SMALL_STRING * 2 + 2;
                DrawStringSmall("1 EXTRA LIFE (1UP AFTER 1 MINUTE)", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                fake_pos2.y += SMALL_STRING * 2 + 2;
                DrawStringSmall("MULTIPLIERS APPEAR EVERY 15 SECONDS", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
            }
            else
            {
                DrawStringSmall("FULL GAMEPLAY SPEED", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                fake_pos2.y += SMALL_STRING * 2 + 2;

                DrawStringSmall("FULL SCORING SYSTEM", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                fake_pos2.y += SMALL_STRING * 2 + 2;
                DrawStringSmall("2 EXTRA LIVES (1UP AT 500K, 1M, 2M, 4M, ETC)", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                fake_pos2.y += SMALL_STRING * 2 + 2;
                DrawStringSmall("WAVES CONTINUE INFINITELY", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
            }
           
            SelectAndDrawSmallMessageHighlightFade("PRACTICE", fake_pos + Vector2.up * 50 + offset * 1.2f, 1, game.challenge > ChallengeType.NOT_CHALLENGE || game.wave_num >= 40);
            fake_pos2.y = 90;
            if(game.challenge > ChallengeType.NOT_CHALLENGE)
            {
                c = game.C_ui_bg2;
                DrawStringSmall("NO PRACTICE IN CHALLENGES", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
            }
            else
            {
                // Otherwise c keeps C_ui_fg0 from the block above, so the practice description
                // uses the normal text colour.
                if (game.wave_num >= 40)
                    c = game.C_ui_bg2;
                DrawStringSmall("REDUCED GAMEPLAY SPEED", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                fake_pos2.y += SMALL_STRING * 2 + 2;
                DrawStringSmall("NO SCORING PRESSURE", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                fake_pos2.y += SMALL_STRING * 2 + 2;
                DrawStringSmall("4 EXTRA LIVES (1UP EVERY OTHER WAVE)", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
                fake_pos2.y += SMALL_STRING * 2 + 2;
                DrawStringSmall("GAME ENDS AT WAVE 40", fake_pos + fake_pos2, STRING_OFFSET, StringOffset.LEFT, c, 255f);
            }
            fake_pos2.x += 100;
            fake_pos2.y += 36;
            DrawButtonHintLeft(game.GetButtonPrompt(1) + " - BACK", fake_pos + fake_pos2 + offset);
        }
        /// <summary>
        /// Profile selection: five name slots 40 apart, starting 120 above position. menu_state 1
        /// means a name is being entered; it switches the slots to the filled style and disables
        /// their mouse hit tests. The select hint only appears when the highlighted slot holds a
        /// name.
        /// </summary>
        public void DrawProfileMenu()
        {
            DrawMenuHeaderAndBackdrop("PLAYER NAMES");
            
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);
            Vector2 offset2 = offset*1.2f;
            Vector2 pos = position - Vector2.right*400;
            
            Color c = game.C_ui_fg1;
            DrawBoxGradientRight(c, pos - Vector2.up * 180 + Vector2.right * 0 + offset2, 350, 16f, 255f);
            c = game.C_ui_fg2;
            DrawBoxGradientRight(c, pos - Vector2.up * 180 + Vector2.right * 0 + Vector2.up * 17 + offset2, 350, 1f, 255f);
            DrawBoxGradientRight(c, pos - Vector2.up * 180 + Vector2.right * 0 - Vector2.up * 17 + offset2, 350, 1f, 255f);
            c = game.C_black;
            DrawStringSmall("CURRENT PLAYER: " + game.player_name, pos - Vector2.up * (179) + offset2, 1, StringOffset.CENTER, c, 255f);

            float post_y = -120;
            c = game.C_ui_fg0;
            for (int i = 0; i < 5; i++)
            {
                SelectAndDrawControlMessageHighlightFade(game.player_profiles[i], position + offset + Vector2.up * post_y, i, game.menu_state == 1);
                post_y += 40;
            }
            if (game.menu_state == 1)
            {
                DrawStringSmall("ENTER A NEW NAME", position + offset + Vector2.up * post_y, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                post_y+=CONTROL_SPACING;
                DrawStringSmall("[Return] - DONE", position + offset + Vector2.up * post_y, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            }
            else
            {
                DrawStringSmall(game.GetButtonPrompt(2) + " - EDIT NAME", position + offset + Vector2.up * post_y, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                post_y+= CONTROL_SPACING;
                if(game.player_profiles[game.menu_selection] != string.Empty)
                    DrawStringSmall(game.GetButtonPrompt(0) + " - SELECT NAME", position + offset + Vector2.up * post_y, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            }
            post_y += 40;
            pos = Vector2.right*-400;
            post_y += 10;

            DrawButtonHintLeft(game.GetButtonPrompt(1) + " - BACK", position + pos + offset*1.2f +Vector2.up*post_y);
            
        }
        /// <summary>
        /// Options list driven by menu_selection2. Ten entries sit at multiples of 42 from -3 to 7,
        /// and step 0 is left for the line about the next-track button. That line names the gamepad
        /// or keyboard binding depending on which device is in use.
        /// </summary>
        public void DrawOptionsMenu()
        {
            DrawMenuHeaderAndBackdrop("OPTIONS");
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);
            Vector2 pos = Vector2.right*-400 - Vector2.up*80;
            float post_y = UPGRADE_OFFSET;
            SelectAndDrawSmallMessageHighlightFade2("SOUND FX - " + (game.option_sfx ? "ON" : "OFF"),
                position + pos + offset + Vector2.up * (post_y * -3), 0, false);
            SelectAndDrawSmallMessageHighlightFade2("MUSIC - " + (game.option_music ? "ON" : "OFF"),
                position + pos + offset + Vector2.up * (post_y * -2), 1, false);
            SelectAndDrawSmallMessageHighlightFade2("CYCLE GAMEPLAY MUSIC - " + (game.audio.music_cycle ? "ON":"OFF"),
                            position + pos + offset + Vector2.up * (post_y * -1), 2, false);
            Color c = game.C_ui_fg0;
            DrawStringSmall("PRESS [" + (game.using_game_pad ? game.input.GetGamepadButtonName(0) : game.input.GetKeyboardButtonName(0)) +
                            "] DURING GAMEPLAY FOR NEXT TRACK",
                            position + pos + offset - Vector2.right * 100, STRING_OFFSET, StringOffset.LEFT, c, 255f);
            SelectAndDrawSmallMessageHighlightFade2("GAMEPAD CONTROLS",
                position + pos + offset + Vector2.up * (post_y * 1), 3, false);
            SelectAndDrawSmallMessageHighlightFade2("MOUSE/KEYBOARD CONTROLS",
                position + pos + offset + Vector2.up * (post_y * 2), 4, false);
            SelectAndDrawSmallMessageHighlightFade2("PLAYER: " + game.player_name,
                position + pos + offset + Vector2.up * (post_y * 3), 5, false);
            SelectAndDrawSmallMessageHighlightFade2("MOUSE AIM - " + (game.aim_relative ? "RELATIVE" : "ABSOLUTE"),
                position + pos + offset + Vector2.up * (post_y * 4), 6, false);
            SelectAndDrawSmallMessageHighlightFade2("MOUSE SENSITIVITY - " + game.GetSensitivity(),
                            position + pos + offset + Vector2.up * (post_y * 5), 7, false);
            SelectAndDrawSmallMessageHighlightFade2("V-SYNC - " + (game.option_vsync ? "ON" : "OFF"),
                position + pos + offset + Vector2.up * (post_y * 6), 8, false);
            SelectAndDrawSmallMessageHighlightFade2("CREDITS",
                position + pos + offset + Vector2.up * (post_y * 7), 9, false);
            DrawButtonHintLeft(game.GetButtonPrompt(1) + " - BACK", position + pos + offset*1.2f + Vector2.up * (post_y * 8.1f));
        }
        /// <summary>
        /// Framed hint bar growing rightward, with left-aligned text starting 140 left of pos. Its
        /// text colour pulses between 20 % and 80 % of the way from one orange to the other.
        /// </summary>
        public void DrawButtonHintLeft(string s, Vector2 pos)
        {
            Color c = game.C_ui_o1;
            DrawBoxGradientRight(c, pos - Vector2.up * 13, 250f, 1f, 255f);
            DrawBoxGradientRight(c, pos + Vector2.up * 13, 250f, 1f, 255f);
            c = game.C_ui_o0;
            DrawBoxGradientRight(c, pos + Vector2.up * 0, 250f, SMALL_STRING, 255f);
            c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, 0.2f + anim_state2 * 0.6f);
            DrawStringSmall(s, pos + Vector2.up * 1 - Vector2.right * (120 + 20), STRING_OFFSET, StringOffset.LEFT, c, 255f);
        }
        /// <summary>
        /// Mirror of the left hint bar: it grows leftward, with right-aligned text ending 90 right
        /// of pos.
        /// </summary>
        public void DrawButtonHintRight(string s, Vector2 pos)
        {
            Color c = game.C_ui_o1;
            DrawBoxGradientLeft(c, pos - Vector2.up * 13, 250f, 1f, 255f);
            DrawBoxGradientLeft(c, pos + Vector2.up * 13, 250f, 1f, 255f);
            c = game.C_ui_o0;
            DrawBoxGradientLeft(c, pos + Vector2.up * 0, 250f, SMALL_STRING, 255f);
            c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, 0.2f + anim_state2 * 0.6f);
            DrawStringSmall(s, pos + Vector2.up * 1 + Vector2.right * (90), STRING_OFFSET, StringOffset.RIGHT, c, 255f);
        }
        /// <summary>
        /// Shared backdrop plus a title bar 280 above position. It computes the slide factor
        /// itself, so callers that need the offset recompute the same value afterwards.
        /// </summary>
        public void DrawMenuHeaderAndBackdrop(string title)
        {
            DrawMenuBackdrop();
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset2 = Vector2.right * (-500 * anim_state3);
            
            Color c;
            c = game.C_ui_fg0;
            DrawBox(c, position - Vector2.up * 280, 640, 22f, 255f);
            c = game.C_ui_fg2;
            DrawBox(c, position - Vector2.up * 280 + Vector2.up * 23, 640, 1f, 255f);
            DrawBox(c, position - Vector2.up * 280 - Vector2.up * 23, 640, 1f, 255f);
            c = game.C_black;
            DrawStringLarge(title, position  - Vector2.up * (278) + offset2*STRING_OFFSET, 1, StringOffset.CENTER, c, 255f);
        }
        /// <summary>
        /// Five main menu entries 42 apart, from 120 to 288 below position, highlighted through
        /// menu_selection and sliding in from the left.
        /// </summary>
        public void DrawMainMenu()
        {
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);

            Vector2 pos = Vector2.right*-400;
            SelectAndDrawSmallMessageHighlightFade("PLAY WAVES", position + pos + offset + Vector2.up * 120, 0, false);
            SelectAndDrawSmallMessageHighlightFade("PLAY CHALLENGES", position + pos + offset + Vector2.up * 162, 1, false);
            SelectAndDrawSmallMessageHighlightFade("ACHIEVEMENTS", position + pos + offset + Vector2.up * 204, 2, false);
            SelectAndDrawSmallMessageHighlightFade("OPTIONS",
                position + pos + offset + Vector2.up * 246, 3, false);
            SelectAndDrawSmallMessageHighlightFade("EXIT GAME", position + pos + offset + Vector2.up * 288, 4, false);
        }
        /// <summary>
        /// Label and value pair around pos: a box offset right by width, gradient lines offset left
        /// by width, and the label and value placed right and left of the centre.
        /// </summary>
        public void DrawSmallStats(string s1, string s2, Vector2 pos, float width)
        {
            Color c = game.C_ui_bg1;
            DrawBoxGradientLeft(c, pos - Vector2.right * width + Vector2.up * 13, width, 1f, 255f);
            DrawBoxGradientLeft(c, pos - Vector2.right * width - Vector2.up * 13, width, 1f, 255f);
            DrawBox(c, pos + Vector2.right * width, width, 14, 255f);
            c = game.C_ui_bg3;
            DrawStringSmall(s1, pos - Vector2.right*6f + Vector2.up, 0.65f, StringOffset.RIGHT, c, 255f);
            c = game.C_ui_bg4;
            DrawStringSmall(s2, pos + Vector2.right*4f + Vector2.up, STRING_OFFSET, StringOffset.LEFT, c, 255f);
        }
        /// <summary>
        /// Between-wave speed readout. It shows the player and enemy speeds as percentages to one
        /// decimal place, with anim_state5 passed as the weight between the old and new values. A
        /// lower banner announces new enhancements, or otherwise shows the reconfigure state with a
        /// toggle hint. anim_state4 briefly flashes the bars and labels.
        /// </summary>
        public void DrawInterludeSpeed()
        {
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);
            Color c;

            c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, anim_state4);
            DrawBoxGradientRight(c, position - Vector2.up * 45, 640, 22f, 255f);
            c = game.C_ui_o1;
            DrawBox(c, position - Vector2.up * 45 + Vector2.up * 23, 640, 1f, 255f);
            DrawBox(c, position - Vector2.up * 45 - Vector2.up * 23, 640, 1f, 255f);
            c = game.C_black;
            DrawStringLarge("TURBO SETTINGS", position - Vector2.up * (41) + offset - Vector2.right*500, 1, StringOffset.LEFT, c, 255f);

            c = game.C_ui_bg1;
            DrawBoxGradientLeft(c, position + Vector2.up * 17 + Vector2.right * 40 - offset, 300, 1f, 255f);
            DrawBoxGradientLeft(c, position - Vector2.up * 17 + Vector2.right * 40 - offset, 300, 1f, 255f);
            DrawBox(c, position + Vector2.up * 0 + Vector2.right * 490 - offset, 150, 18f, 255f);
            c = Color.Lerp(game.C_ui_fg1, game.C_ui_hi2, anim_state4);
            DrawStringSmall("PLAYER SPEED", position + Vector2.up * 1 + Vector2.right * 330 - offset, 1, StringOffset.RIGHT, c, 255f);
            string s = game.FloatToString1Decimal(game.WeightedAverage(game.old_d_player, game.d_player_move_display, anim_state5)*100 + 0.01f) + "%";
            DrawStringSmall(s, position + Vector2.up * 1 + Vector2.right * 350 - offset, 1, StringOffset.LEFT, c, 255f);

            c = game.C_ui_bg1;
            DrawBoxGradientLeft(c, position + Vector2.up * 40 + Vector2.up * 17 + Vector2.right * 40 - offset, 300, 1f, 255f);
            DrawBoxGradientLeft(c, position + Vector2.up * 40 - Vector2.up * 17 + Vector2.right * 40 - offset, 300, 1f, 255f);
            DrawBox(c, position + Vector2.up * 40 + Vector2.right * 490 - offset, 150, 18f, 255f);
            c = Color.Lerp(game.C_ui_fg1, game.C_ui_hi2, anim_state4);
            DrawStringSmall("ENEMY SPEED", position + Vector2.right * 330 - offset + Vector2.up * 41, 1, StringOffset.RIGHT, c, 255f);
            s = game.FloatToString1Decimal(game.WeightedAverage(game.old_d_enemy, game.d_enemy_move_display, anim_state5) * 100 + 0.01f) + "%";
            DrawStringSmall(s, position + Vector2.right * 350 - offset + Vector2.up * 41, 1, StringOffset.LEFT, c, 255f);


            c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, anim_state4);
            DrawBoxGradientRight(c, position + Vector2.up * 85, 640, 22f, 255f);
            c = game.C_ui_o1;
            DrawBox(c, position + Vector2.up * 85 + Vector2.up * 23, 640, 1f, 255f);
            DrawBox(c, position + Vector2.up * 85 - Vector2.up * 23, 640, 1f, 255f);
            // When new enhancements are available, no toggle hint is drawn. Otherwise the banner
            // and hint follow upgrade_now, and each hint names the opposite action.
            if (game.new_upgrades)
            {
                s = "NEW ENHANCEMENTS!";
            }
            else
            {
                string s2 = " - SKIP RECONFIGURE";
                if (game.upgrade_now)
                {
                    s = "RECONFIGURE!";
                }
                else
                {
                    s = "SKIPPING RECONFIGURE";
                    s2 = " - RECONFIGURE";
                }
                Vector2 p = Vector2.right*-400 + Vector2.up*126;
                DrawButtonHintLeft(game.GetButtonPrompt(4) + s2, position + p + offset);
            }
            c = game.C_black;
            DrawStringLarge(s, position + Vector2.up * 89 + offset - Vector2.right * 500, 1, StringOffset.LEFT, c, 255f);
        }
        public void DrawInterludeWeapon()
        {
            
        }
        /// <summary>
        /// Pause, game-over and complete panel. The upper part offers two choices, which become a
        /// YES/NO confirmation when pause_state is 3 or more (except game-over in state 4). The
        /// lower part shows a cycling tip, and challenges add a restart hint while paused.
        /// </summary>
        public void DrawPauseMenu()
        {
            
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-500 * anim_state3);
            bool player_pause_menu = game.pause_menu;
            Color c;
            c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, anim_state2);
            DrawBox(c, RGame.SCREEN_CENTER - Vector2.up * 82, 640, 1f, 255f);
            DrawBox(c, RGame.SCREEN_CENTER + Vector2.up * 82, 640, 1f, 255f);
            c = game.C_black;
            DrawBox(c, RGame.SCREEN_CENTER, 640, 81, 240);
            c = game.C_ui_fg0;
            DrawBox(c, position - Vector2.up * 55, 640, 22f, 255f);
            c = game.C_ui_fg2;
            DrawBox(c, position - Vector2.up * 55 + Vector2.up * 23, 640, 1f, 255f);
            DrawBox(c, position - Vector2.up * 55 - Vector2.up * 23, 640, 1f, 255f);
            c = game.C_black;
            // The title depends on pause_menu and finished: paused, otherwise complete if
            // finished, otherwise game over.
            DrawStringLarge(player_pause_menu ? "PAUSED" : (game.finished ? "COMPLETE":"GAME OVER") , position - Vector2.up * 51 + offset * 2 + Vector2.right*450, 1, StringOffset.RIGHT, c, 255f);
            Vector2 fake_post = Vector2.up * 16;

            if(game.pause_state < 3 || (!player_pause_menu && game.pause_state == 4))
            {
                c = game.C_ui_fg0;
                DrawStringSmall(game.challenge < 0 ? "WAVES" : game.GetChallengeName(game.challenge),
                    position - Vector2.up * 32 - Vector2.right * 400 + offset * STRING_OFFSET + fake_post, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                
                string s2;
                if (player_pause_menu)
                    s2 = "RESUME GAME";
                else
                {
                    // In wave mode the restart label names the starting wave closest to the
                    // current wave, looked up in start_wave.
                    if (game.challenge < 0)
                        s2 = "RESTART - WAVE " + game.start_wave[game.GetClosestWaveStart(game.wave_num)].ToString();
                    else
                        s2 = "RESTART";
                }

                SelectAndDrawSmallMessageHighlightFade(s2,
                    position + Vector2.up * 0 - Vector2.right * 400 + offset + fake_post, 0, false);
                SelectAndDrawSmallMessageHighlightFade("BACK TO MENU",
                    position + Vector2.up * 43 - Vector2.right * 400 + offset + fake_post, 1, false);

            }else {
                
                if(player_pause_menu)
                {
                    c = game.C_ui_fg0;
                    DrawStringSmall("END GAME?", position - Vector2.up * 32 - Vector2.right * 400 + offset * STRING_OFFSET + fake_post, STRING_OFFSET, StringOffset.CENTER, c, 255f);
                }

                SelectAndDrawSmallMessageHighlightFade("YES",
                                position + Vector2.up * 0 - Vector2.right * 400 + offset + fake_post, 0, false);
                SelectAndDrawSmallMessageHighlightFade("NO",
                    position + Vector2.up * 43 - Vector2.right * 400 + offset + fake_post, 1, false);
            }
            
            offset.x = 500 * anim_state3;
            Vector2 fake_pos1 = RGame.SCREEN_CENTER + Vector2.up*193;
            c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, anim_state2);
            DrawBox(c, fake_pos1 - Vector2.up * 52, 640, 1f, 255f);
            DrawBox(c, fake_pos1 + Vector2.up * 52, 640, 1f, 255f);
            c = game.C_black;
            DrawBox(c, fake_pos1, 640, 51, 240);

            fake_pos1.y -= 35;
            fake_pos1.x += 400;
            DrawButtonHintRight(game.GetButtonPrompt(2) + " - CYCLE TIPS", fake_pos1 + Vector2.up*0 + offset);

            fake_pos1.x = RGame.SCREEN_CENTER.x - 400;
            c = game.C_ui_bg1;
            DrawBoxGradientRight(c, fake_pos1 + offset, 350, 14f, 255f);
            c = game.C_ui_fg1;
            DrawStringSmall(game.pause_tips_header[game.pause_tips_index], fake_pos1 - Vector2.right*100 + Vector2.up*1- offset, 1, StringOffset.LEFT, c, 255f);
            c = game.C_ui_fg0;
            
            fake_pos1.x += 400;
            fake_pos1.y += 35;
            DrawStringSmall(game.GetPauseTips1(game.pause_tips_index), fake_pos1 + offset + Vector2.up*1, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            fake_pos1.y += CONTROL_SPACING;
            DrawStringSmall(game.GetPauseTips2(game.pause_tips_index), fake_pos1 + offset + Vector2.up*1, STRING_OFFSET, StringOffset.CENTER, c, 255f);

            if(game.challenge > ChallengeType.NOT_CHALLENGE && game.pause_menu)
            {
                fake_pos1.x = position.x - 400;
                fake_pos1.y = position.y + 99;
                DrawButtonHintLeft(game.GetButtonPrompt(4) + " - RESTART CHALLENGE", fake_pos1 - Vector2.right * 0 - offset);
            }
            

        }
        /// <summary>
        /// Credit strip sliding in from the right by 800 × slide factor and raised one
        /// CONTROL_SPACING. It shows a small caption, then 28 below a framed bar with the large
        /// name.
        /// </summary>
        public void DrawRalvelia()
        {
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (800 * anim_state3);
            offset.y -= CONTROL_SPACING;
            Vector2 pos = Vector2.right * 560; 
            Color c;
            c = game.C_ui_bg2;
            DrawStringSmall("DEVELOPED BY", position + offset * 1.2f + pos + Vector2.up * 1, STRING_OFFSET, StringOffset.RIGHT, c, 255f);

            offset.y += 28;
            c = game.C_ui_bg3;
            DrawBoxGradientLeft(c, position + offset - Vector2.up * 21 + Vector2.right * 240, 400, 1f, 255f);
            DrawBoxGradientLeft(c, position + offset + Vector2.up * 21 + Vector2.right * 240, 400, 1f, 255f);
            c = game.C_ui_bg1;
            DrawBoxGradientLeft(c, position + offset + Vector2.right * 240, 400, LARGE_STRING, 255f);

            c = Color.Lerp(game.C_ui_bg4, game.C_ui_fg1, anim_state2*0.3f);
            DrawStringLarge("RALVELIA", position + pos + offset + Vector2.up * 2, STRING_OFFSET, StringOffset.RIGHT, c, 255f);
        }
        /// <summary>
        /// Shared menu frame: top and bottom gradient bands, pulsing edge lines, and two pairs of
        /// lines sliding in opposite directions by 1280 × anim_state5. Because anim_state5 sweeps
        /// [-1, 1), each line travels from -1280 to +1280 and then wraps.
        /// </summary>
        public void DrawMenuBackdrop()
        {
            Color c = game.C_ui_bg1;
            DrawBoxGradientUp(c, RGame.SCREEN_CENTER - Vector2.up * 221, 640, 100f, 255f);
            DrawBoxGradientDown(c, RGame.SCREEN_CENTER + Vector2.up * 221, 640, 100f, 255f);

            c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, anim_state2);
            DrawBox(c, RGame.SCREEN_CENTER - Vector2.up * 322, 640, 1f, 255f);
            DrawBox(c, RGame.SCREEN_CENTER + Vector2.up * 322, 640, 1f, 255f);

            c = game.C_ui_o1;
            DrawBoxGradientLeftRight(c, RGame.SCREEN_CENTER - Vector2.up * 320 + Vector2.right * 1280f*anim_state5, 640, 1f, 255f);
            DrawBoxGradientLeftRight(c, RGame.SCREEN_CENTER + Vector2.up * 320 + Vector2.right * 1280f*anim_state5, 640, 1f, 255f);
            c = game.C_ui_o1;
            DrawBoxGradientLeftRight(c, RGame.SCREEN_CENTER - Vector2.up * 324 - Vector2.right * 1280f*anim_state5, 640, 1f, 255f);
            DrawBoxGradientLeftRight(c, RGame.SCREEN_CENTER + Vector2.up * 324 - Vector2.right * 1280f*anim_state5, 640, 1f, 255f);
        }
        /// <summary>
        /// Title banner with the shared backdrop. A light sheen sweeps across the bar at 1600 ×
        /// anim_state5, and two sprites are layered at the same spot as the logo. The tagline
        /// slides in from the right while the logo slides from the left.
        /// </summary>
        public void DrawBallistic()
        {
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-800 * anim_state3);
            DrawMenuBackdrop();

            Color c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, anim_state2);
            DrawBox(c, position - Vector2.up * 41, 640, 1f, 255f);
            DrawBox(c, position + Vector2.up * 41, 640, 1f, 255f);
            c = game.C_ui_fg0;
            DrawBox(c, position + Vector2.up * 0, 640, 40, 255f);

            c = game.C_white6;
            DrawBoxGradientLeft(c, position + Vector2.right * 1600f * anim_state5, 800, 40, 100f);
            c = Color.Lerp(game.C_ui_bg0, game.C_ui_bg1, anim_state2);
            c.a = alpha;
            game.DrawSpriteUI(position + offset + Vector2.right*350, 0.7f, 0.7f, c, alpha, 19);
            c = game.C_black;
            c.a = alpha;
            game.DrawSpriteUI(position + offset + Vector2.right*350, 0.7f, 0.7f, c, alpha, 20);

            c = game.C_ui_fg0;
            offset.x = 600*anim_state3;
            DrawStringSmall("INSANE TWIN-STICK SHOOTING ACTION", position + offset + Vector2.up * 58 + Vector2.right * 350, STRING_OFFSET, StringOffset.CENTER, c, 255f);

            c = game.C_ui_bg3;
            DrawStringSmall("VERSION 1.01", position - offset - Vector2.up*55 - Vector2.right * 572, 0.65f, StringOffset.LEFT, c, 255f);
        }

        /// <summary>
        /// Banner in the C_s palette: a black strip with lines, a wider pulsing gradient behind it,
        /// and centred text that slides in from the left by 800.
        /// </summary>
        public void DrawJustText2()
        {
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-800 * anim_state3);
            Color c;
            
            c = game.C_s0;
            DrawBox(c, position - Vector2.up * 18, 640, 1f, 255f);
            DrawBox(c, position + Vector2.up * 18, 640, 1f, 255f);
            c = game.C_black;
            DrawBox(c, position + Vector2.up * 0, 640, 17, 255f);

            c = Color.Lerp(game.C_s0, game.C_s1, 0.5f + anim_state2*0.3f);
            DrawBoxGradientLeftRight(c, position + Vector2.up * 0, 740, 18, 255f);

            c = Color.Lerp(game.C_s2, game.C_s3, anim_state2);
            DrawStringSmall(display_string, position + offset + Vector2.up*1f, 1f, StringOffset.CENTER, c, 255f);
        }
        /// <summary>
        /// Orange banner like JUST_TEXT2. A second line is drawn 33 above only when display_string2
        /// is non-empty.
        /// </summary>
        public void DrawJustText()
        {
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-800 * anim_state3);
            Color c;
            c = game.C_ui_o0;
            DrawBox(c, position - Vector2.up * 18, 640, 1f, 255f);
            DrawBox(c, position + Vector2.up * 18, 640, 1f, 255f);
            c = game.C_black;
            DrawBox(c, position + Vector2.up * 0, 640, 17, 255f);

            c = Color.Lerp(game.C_ui_o0, game.C_ui_o1, 0.5f + anim_state2 * 0.3f);
            DrawBoxGradientLeftRight(c, position + Vector2.up * 0, 740, 18, 255f);

            c = Color.Lerp(game.C_ui_o2, game.C_ui_hi2, anim_state2);
            DrawStringSmall(display_string, position + offset + Vector2.up * 1f, 1f, StringOffset.CENTER, c, 255f);

            if (display_string2 != string.Empty)
            {
                c = game.C_ui_o0;
                DrawStringSmall(display_string2, position + offset - Vector2.up * 33, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            }
        }
        public void DrawJustTextMinor()
        {
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (600 * anim_state3);
            Color c;
            c = game.C_ui_bg2;
            DrawBox(c, position - Vector2.up * 17, 640, 1f, 255f);
            DrawBox(c, position + Vector2.up * 17, 640, 1f, 255f);

            c = game.C_ui_bg1;
            DrawBoxGradientLeftRight(c, position + Vector2.up * 0, 640, 16, 255f);

            c = game.C_ui_bg4;
            DrawStringSmall(display_string, position + offset + Vector2.up * 1f, STRING_OFFSET, StringOffset.CENTER, c, 255f);

            if (display_string2 != string.Empty)
            {
                c = game.C_ui_bg3;
                DrawStringSmall(display_string2, position + offset - Vector2.up * 33, STRING_OFFSET, StringOffset.CENTER, c, 255f);
            }
        }
        /// <summary>
        /// Credits backdrop: the shared menu frame plus a title bar, with the title sliding in from
        /// the right.
        /// </summary>
        public void DrawCreditBG()
        {
            DrawMenuBackdrop();
            
            anim_state3 = (1f - alpha) * (1f - alpha);
            Vector2 offset = Vector2.right * (-800 * anim_state3);
            Color c = game.C_ui_fg0;
            DrawBox(c, position - Vector2.up * 280, 640, 22f, 255f);
            c = game.C_ui_fg2;
            DrawBox(c, position - Vector2.up * 280 + Vector2.up * 23, 640, 1f, 255f);
            DrawBox(c, position - Vector2.up * 280 - Vector2.up * 23, 640, 1f, 255f);
            c = game.C_black;
            DrawStringLarge("BALLISTIC", position - Vector2.up * (278) + Vector2.right * 350 - offset, 1, StringOffset.CENTER, c, 255f);

        }
        /// <summary>
        /// One scrolling credit line. Its colour pulses between two foreground shades; its motion
        /// and delay come from the CREDIT branch in Update.
        /// </summary>
        public void DrawCredit()
        {
            Color c;
            
            c = Color.Lerp(game.C_ui_fg1, game.C_ui_fg2, anim_state2);
            DrawStringSmall(display_string, position + Vector2.up*1f, 1f, StringOffset.CENTER, c, 255f);
        }
        public void DrawCreditTitle()
        {
            Color c;
            c = game.C_ui_o0;
            DrawBox(c, position - Vector2.up*19, 640, 1f, 255f);
            DrawBox(c, position + Vector2.up * 19, 640, 1f, 255f);

            c = Color.Lerp(game.C_ui_o1, game.C_ui_o2, anim_state2 * 0.3f);
            DrawBoxGradientLeftRight(c, position + Vector2.up*0, 640, 18, 255f);

            c = Color.Lerp(game.C_ui_o2, game.C_ui_hi2, anim_state2);
            DrawStringSmall(display_string, position + Vector2.up*1, 1f, StringOffset.CENTER, c, 255f);
        }
        /// <summary>
        /// Draws the shadow in c2 at (+2, +2) first, then the text in c1 on top. Both alphas are
        /// scaled by the fade, and any StringOffset other than the three listed draws nothing.
        /// </summary>
        public void DrawStringLargeShadow(string s, Vector2 pos, float scale, StringOffset so, Color c1, Color c2, float alpha_mod)
        {
            pos.y += STRING_OFFSET*scale*2;
            c1.a = alpha*alpha_mod*CONVERT;
            c2.a = alpha*alpha_mod*CONVERT;
            switch (so)
            {
                case StringOffset.CENTER:
                    game.DrawStringAlignCenter(s, pos + Vector2.one*2, LARGE_STRING*scale, c2);
                    game.DrawStringAlignCenter(s, pos, LARGE_STRING*scale, c1);
                    break;
                case StringOffset.RIGHT:
                    game.DrawStringAlignRight(s, pos + Vector2.one*2, LARGE_STRING*scale, c2);
                    game.DrawStringAlignRight(s, pos, LARGE_STRING*scale, c1);
                    break;
                case StringOffset.LEFT:
                    game.DrawStringAlignLeft(s, pos + Vector2.one*2, LARGE_STRING*scale, c2);
                    game.DrawStringAlignLeft(s, pos, LARGE_STRING*scale, c1);
                    break;
            }
        }
        public void DrawStringLarge(string s, Vector2 pos, float scale, StringOffset so, Color c1, float alpha_mod)
        {
            // Baseline nudge grows with scale: at scale 1, large text moves 0.8 × 2 = 1.6 down, so
            // differently sized strings line up visually.
            pos.y += STRING_OFFSET*scale*2;
            c1.a = alpha*alpha_mod*CONVERT;
            switch (so)
            {
                case StringOffset.CENTER:
                    game.DrawStringAlignCenter(s, pos, LARGE_STRING*scale, c1);
                    break;
                case StringOffset.RIGHT:
                    game.DrawStringAlignRight(s, pos, LARGE_STRING*scale, c1);
                    break;
                case StringOffset.LEFT:
                    game.DrawStringAlignLeft(s, pos, LARGE_STRING*scale, c1);
                    break;
            }
        }
        public void DrawStringSmallShadow(string s, Vector2 pos, float scale, StringOffset so, Color c1, Color c2, float alpha_mod)
        {
            // Small strings use half the nudge of large ones: 0.8 per unit of scale.
            pos.y += STRING_OFFSET*scale*1;
            c1.a = alpha*alpha_mod*CONVERT;
            c2.a = alpha*alpha_mod*CONVERT;
            switch (so)
            {
                case StringOffset.CENTER:
                    game.DrawStringAlignCenter(s, pos + Vector2.one*2, SMALL_STRING*scale, c2);
                    game.DrawStringAlignCenter(s, pos, SMALL_STRING*scale, c1);
                    break;
                case StringOffset.RIGHT:
                    game.DrawStringAlignRight(s, pos + Vector2.one*2, SMALL_STRING*scale, c2);
                    game.DrawStringAlignRight(s, pos, SMALL_STRING*scale, c1);
                    break;
                case StringOffset.LEFT:
                    game.DrawStringAlignLeft(s, pos + Vector2.one*2, SMALL_STRING*scale, c2);
                    game.DrawStringAlignLeft(s, pos, SMALL_STRING*scale, c1);
                    break;
            }
        }
        /// <summary>
        /// Core text primitive used by almost every routine. Its size is 12 × scale, its alpha is
        /// the fade alpha × alpha_mod/255, and alignment is chosen by so.
        /// </summary>
        public void DrawStringSmall(string s, Vector2 pos, float scale, StringOffset so, Color c1, float alpha_mod)
        {
            pos.y += STRING_OFFSET * scale * 1f;
            c1.a = alpha * alpha_mod * CONVERT;
            switch (so)
            {
                case StringOffset.CENTER:
                    game.DrawStringAlignCenter(s, pos, SMALL_STRING * scale, c1);
                    break;
                case StringOffset.RIGHT:
                    game.DrawStringAlignRight(s, pos, SMALL_STRING * scale, c1);
                    break;
                case StringOffset.LEFT:
                    game.DrawStringAlignLeft(s, pos, SMALL_STRING * scale, c1);
                    break;
            }
        }
        /// <summary>
        /// Corner-to-corner form. The centre is the midpoint of v1 and v2, and half the span is the
        /// half-extent. This matches the size form below when sx and sy are half the span.
        /// </summary>
        public void DrawBox(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
        {

            Vector2 v3 = (v2 - v1) / 2f;
            Vector2 v4 = v1 + v3;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSprite(v4, v3 * BOX_SCALE, c, 7);
        }
        /// <summary>
        /// Centred form: sx and sy are half-extents in pixels. For example, DrawBox(c, p, 640, 22,
        /// 255) spans 1280 × 44 around p, and alpha_mod 240 gives about 94 % of the fade alpha.
        /// </summary>
        public void DrawBox(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
        {
            Vector2 v2 = Vector2.right * sx + Vector2.up * sy;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSprite(v1, v2 * BOX_SCALE, c, 7);
        }
        public void DrawBoxGradientUpDown(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
        {

            Vector2 v3 = (v2 - v1) / 2f;
            Vector2 v4 = v1 + v3;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSprite(v4, v3 * BOX_SCALE, c, 8);
        }
        public void DrawBoxGradientUpDown(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
        {
            Vector2 v2 = Vector2.right * sx + Vector2.up * sy;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSprite(v1, v2 * BOX_SCALE, c, 8);
        }
        /// <summary>
        /// Sprite 8 rotated a quarter turn. x and y are swapped first so the rotated sprite still
        /// covers the requested width and height.
        /// </summary>
        public void DrawBoxGradientLeftRight(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
        {

            Vector2 v3 = (v2 - v1) / 2f;
            Vector2 v4 = v1 + v3;
            float temp = v3.x;
            v3.x = v3.y;
            v3.y = temp;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSpriteRotated(v4, v3 * BOX_SCALE, Mathf.PI/2f, c, 8);
        }
        /// <summary>
        /// Same swap and quarter turn in centred form: 640 × 1 is passed to the sprite as 1 × 640
        /// and appears 640 wide after the rotation.
        /// </summary>
        public void DrawBoxGradientLeftRight(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
        {

            Vector2 v3 = Vector2.right * sx + Vector2.up * sy;
            float temp = v3.x;
            v3.x = v3.y;
            v3.y = temp;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSpriteRotated(v1, v3 * BOX_SCALE, Mathf.PI/2f, c, 8);
        }
        /// <summary>
        /// Sprite 18 turned half a turn, the reverse of the unrotated Up variant.
        /// </summary>
        public void DrawBoxGradientDown(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
        {
            Vector2 v3 = (v2 - v1) / 2f;
            Vector2 v4 = v1 + v3;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSpriteRotated(v4, v3 * BOX_SCALE, Mathf.PI, c, 18);
        }
        public void DrawBoxGradientDown(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
        {
            Vector2 v2 = Vector2.right * sx + Vector2.up * sy;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSpriteRotated(v1, v2 * BOX_SCALE, Mathf.PI, c, 18);
        }
        /// <summary>
        /// Sprite 18 unrotated. The Down, Left and Right variants reuse it at π, π/2 and 3π/2.
        /// </summary>
        public void DrawBoxGradientUp(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
        {
            Vector2 v3 = (v2 - v1) / 2f;
            Vector2 v4 = v1 + v3;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSpriteRotated(v4, v3 * BOX_SCALE, 0f, c, 18);
        }
        public void DrawBoxGradientUp(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
        {
            Vector2 v2 = Vector2.right * sx + Vector2.up * sy;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSpriteRotated(v1, v2 * BOX_SCALE, 0f, c, 18);
        }
        /// <summary>
        /// Sprite 18 at a quarter turn, with width and height swapped beforehand. The Right variant
        /// uses three quarters, which mirrors it.
        /// </summary>
        public void DrawBoxGradientLeft(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
        {
            Vector2 v3 = (v2 - v1) / 2f;
            Vector2 v4 = v1 + v3;
            float temp = v3.x;
            v3.x = v3.y;
            v3.y = temp;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSpriteRotated(v4, v3 * BOX_SCALE, Mathf.PI/2f, c, 18);
        }
        public void DrawBoxGradientLeft(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
        {
            Vector2 v3 = Vector2.right * sx + Vector2.up * sy;
            float temp = v3.x;
            v3.x = v3.y;
            v3.y = temp;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSpriteRotated(v1, v3 * BOX_SCALE, Mathf.PI/2f, c, 18);
        }
        public void DrawBoxGradientRight(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
        {
            Vector2 v3 = (v2 - v1) / 2f;
            Vector2 v4 = v1 + v3;

            float temp = v3.x;
            v3.x = v3.y;
            v3.y = temp;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSpriteRotated(v4, v3 * BOX_SCALE, 3f*Mathf.PI/2f, c, 18);
        }
        /// <summary>
        /// Three-quarter turn of sprite 18 with width and height swapped. DrawBoxGradientRight(c,
        /// p, 250, 1, 255) gives a 500 × 2 line centred on p.
        /// </summary>
        public void DrawBoxGradientRight(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
        {
            Vector2 v3 = Vector2.right * sx + Vector2.up * sy;

            float temp = v3.x;
            v3.x = v3.y;
            v3.y = temp;
            c.a = alpha*alpha_mod*CONVERT;
            game.DrawSpriteRotated(v1, v3 * BOX_SCALE, 3f*Mathf.PI/2f, c, 18);
        }
    }
}
