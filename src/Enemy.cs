/*
 * Runs one enemy through its life: Create revives an inactive instance and applies per-type stats,
 * Update advances fade-in and recovery each frame, and MaybeMove picks a steering behaviour by
 * type before UpdateMotionComplex. PushEnemies scans nine neighbouring cells to separate
 * overlapping enemies and to feed projectile hits into ApplyDamage, which either deflects the shot
 * or subtracts hp and calls Destroy. Destroy plays rate-limited sounds, spawns particles, awards
 * score and can spawn MINI children from a METEOR. Many steering helpers recompute player data
 * only on frames where enemy_num's parity matches game.frame_counter_2, and reuse the cached
 * target fields on the other frames.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Ralvelia
{
    // ReSharper disable UnusedVariable
    // ReSharper disable RedundantAssignment
    
    // Class declaration
    public class Enemy: EntityBase
    {
        #region variable_declaration
        
        // Enemy Constants
        public const float ENEMY_SCALE = 0.55f;

        // Enemy Variables
        public bool alternate = true;
        /// <summary>
        /// Copied into entity_num by Create. Its parity decides which frames refresh the cached
        /// player data, and PushEnemies compares it against neighbours so that each enemy pair is
        /// handled once.
        /// </summary>
        public int enemy_num;
        /// <summary>
        /// texture_index3 starts at 12 in Create and each type case then overrides it.
        /// </summary>
        public int texture_index;
        public int texture_index2;
        public int texture_index3;
        /// <summary>
        /// Opacity from 0 to 1 during fade-in. While it rises it also scales max_speed, and contact
        /// damages the player only once it passes 0.99.
        /// </summary>
        public float alpha;
        public Color color;
        public Color color2;
        public Color color3;
        public Color color4;
        /// <summary>
        /// Create resets this to 0.3 before the type switch. SWARM rewrites it every frame from its
        /// speed, and the debris burst in Destroy sizes its particles by scale.x.
        /// </summary>
        public Vector2 scale;
        /// <summary>
        /// Set by Create. While it holds and alpha is below 1, Update ramps alpha instead of
        /// raising recover.
        /// </summary>
        public bool fade_in;

        /// <summary>
        /// Random phase in 0..2π, so enemies created together do not pulse in step.
        /// </summary>
        public float pulse_offset;
        /// <summary>
        /// Value in 0..1, computed in Update from a sine of game.pulse, and read by PulseScale.
        /// </summary>
        public float pulse_out;
        /// <summary>
        /// When true, Create emits a rotating debris burst at the spawn point. The instant MINI and
        /// CREEPER spawns clear it.
        /// </summary>
        public bool spawn_effects;

        public Vector2 spawn_position;

        /// <summary>
        /// Scales the particle counts in Create and Destroy. A value of 2 or more picks the large
        /// death sounds. Destroy can multiply it by 0.7 before the final bursts, so Create must
        /// reset it for every type.
        /// </summary>
        public float exp_modifier;
        /// <summary>
        /// Squared hit radius against a projectile centre, so PushEnemies avoids a square root.
        /// SWARM: size 15 gives (15 + 5)² = 400.
        /// </summary>
        public float proj_size_sq;
        /// <summary>
        /// Squared contact radius against the closest player. It is usually (size + 3)², so SWARM
        /// uses 18² = 324.
        /// </summary>
        public float player_collide_size_sq;
        /// <summary>
        /// Cap after the difficulty scaling in Create. During fade-in Update sets max_speed to
        /// real_max_speed * alpha, so speed grows with opacity.
        /// </summary>
        public float real_max_speed;
        public EnemyType type;

        public float hp;
        public int score;

        /// <summary>
        /// BULLET's aiming countdown in seconds. MaybeMove lowers it by FRAMETIME and switches to
        /// the charge phase once it drops below 0.
        /// </summary>
        public float timer;
        /// <summary>
        /// Strength of the separation push that PushEnemies applies to this enemy when it overlaps
        /// a neighbour.
        /// </summary>
        public float avoidance;
        public bool stationary;
        /// <summary>
        /// Used two ways depending on type. SPINNER treats it as a countdown to its next CREEPER
        /// spawn, and WHIRLY's MoveCircular treats it as a heading angle in radians.
        /// </summary>
        public float randomizer;
        /// <summary>
        /// Multiplier from 0 to 1 on the turning and thrust of several types. Once fade-in ends it
        /// rises by 0.05 per frame, so from 0 it reaches 1 after 20 frames.
        /// </summary>
        public float recover;
        /// <summary>
        /// Knock-back factor for shots that are blocked rather than damaging.
        /// </summary>
        public float shot_push;
        public float exp_push;
        public float exp_shake;
        public bool shielder;
        /// <summary>
        /// Sends every hit into the blocking branch of ApplyDamage unless the shot is super. Only
        /// BULLET sets it in Create.
        /// </summary>
        public bool invulnerable;
        /// <summary>
        /// Cached steering vector. The sign differs by helper: SmoothTurnTowardsPlayerPursue stores
        /// player-to-enemy, while the Move helpers store enemy-to-player and sometimes normalise
        /// it.
        /// </summary>
        public Vector2 target_dir;
        public Vector2 target_dir_normal;
        /// <summary>
        /// Cached on refresh frames and read on every frame by the range helpers, including
        /// MovePlayerRangeSimple, which never refreshes it itself.
        /// </summary>
        public float target_dist;
        public float target_dist_sq;
        public float target_rot;
        /// <summary>
        /// Frame-ratio accumulator that times trail particles. BULLET emits every 0.5, SHIELD every
        /// 0.5 and REFLECTOR every 3.
        /// </summary>
        public float frame_effect;
        /// <summary>
        /// Thrust scale from 0 to 1, from the distance ramp in the pursue and close-scale helpers.
        /// It stays unchanged between refresh frames.
        /// </summary>
        public float target_mod;
        /// <summary>
        /// Null until MoveTowardsPlayerAvoid first refreshes it, which is why that method checks
        /// for null before using it.
        /// </summary>
        public Player target_player;

        // Dynamic runtime data
        public bool shielded;
        /// <summary>
        /// Makes ApplyDamage deflect non-super shots that hit the front. Create sets it only for
        /// REFLECTOR.
        /// </summary>
        public bool reflective;
        /// <summary>
        /// Set to 0.6 on a damaging hit and lowered by 0.1 per frame in Update, so it lasts six
        /// frames.
        /// </summary>
        public float flash;

        // Constructor
        public Enemy(RGame g)
        {
            // Instances start with alive false and do nothing until Create runs.
            game = g;
            alive = false;
        }

        #endregion

        #region create

        /// <summary>
        /// Resets shared defaults, then the type switch overrides stats, colours and the starting
        /// motion. The instant flag only changes MINI and CREEPER, making them visible and moving
        /// at once. The difficulty scaling, the practice hp cut and the spawn debris come after the
        /// switch, so they apply to every type.
        /// </summary>
        public void Create(Vector2 p, int e_num, float rot, EnemyType t, bool instant)
        {
            enemy_num = e_num;
            entity_num = enemy_num;
            entity_type = EntityType.ENEMY;

            spawn_position = p;
            position = p;

            AddToCell();
            // Together with fade_in = true below, the enemy starts invisible and Update ramps it
            // in.
            alpha = 0;
            type = t;

            direction = Vector2.zero;
            movement = Vector2.zero;
            speed = 0;
            fade_in = true;
            rotation = rot;

            pulse_out = 0;
            scale.x = 0.3f;
            scale.y = 0.3f;
            stationary = false;
            max_speed = 0;

            // Default values for any type that the switch leaves unhandled. Each handled case
            // overwrites most of them.
            deceleration = 0.01f;
            avoidance = 0.025f;
            recover = 0;
            size = 5;
            proj_size_sq = 30;
            player_collide_size_sq = 5;
            exp_modifier = 1;
            // Picks a random phase offset so pulsing differs between enemies.
            pulse_offset = Random.Range(0, Mathf.PI * 2);

            shielded = false;
            reflective = false;
            shielder = false;
            invulnerable = false;
            exp_push = 1f;
            exp_shake = 0;
            shot_push = 0.4f;
            texture_index3 = 12;

            alive = true;

            spawn_effects = true;

            switch (type)
            {
                case EnemyType.BULLET:
                    texture_index = 26;
                    texture_index2 = 27;
                    texture_index3 = 0; // Never collide
                    // BULLET has size 18, so its projectile radius² is 23² = 529 and its player
                    // radius² is 21² = 441.
                    scale.y = ENEMY_SCALE + 0.11f;
                    scale.x = 0.6325f;
                    size = 15+3;
                    proj_size_sq = (15+3 + 5) * (15+3 + 5);
                    player_collide_size_sq = (15+3 + 3) * (15+3 + 3);

                    // This max_speed is unscaled; it is multiplied by game.d_enemy_move after the
                    // switch.
                    max_speed = Random.Range(5.0f, 6.5f);
                    deceleration = 0.005f;
                    avoidance = 0.5f * 0.04f;

                    color = game.C_gray1; // Shell
                    color2 = game.C_gray4; // Lines
                    color3 = game.C_eB; // Bright colors
                    color4 = game.C_eB0; // Muted/explosions

                    hp = 80;
                    exp_modifier = 2;
                    rotation = Random.Range(0, 2 * Mathf.PI);
                    // BULLET aims for 2 to 4 seconds before charging, as driven by the timer
                    // branch in MaybeMove.
                    timer = Random.Range(2f, 4f);
                    
                    spawn_effects = true;
                    // A BULLET blocks any shot that is not super; see the final branch of
                    // ApplyDamage.
                    invulnerable = true;
                    // false marks the aiming phase. MaybeMove sets it to true when the timer runs
                    // out, and CollideReaction only reacts while it is true.
                    alternate = false;
                    exp_push = 0.75f;

                    score = 2500;
                    exp_shake = 1f;
                    break;

                case EnemyType.SWARM:
                    texture_index = 42;
                    texture_index2 = 43;
                    texture_index3 = 12;
                    scale.x = scale.y = ENEMY_SCALE;
                    size = 15;
                    proj_size_sq = (15 + 5) * (15 + 5);
                    player_collide_size_sq = (15 + 3) * (15 + 3);

                    max_speed = Random.Range(2.5f, 4.5f);
                    deceleration = 0.01f;
                    avoidance = 0.1f;

                    color = game.C_black; // Shell
                    color2 = game.C_white5; // Lines
                    color3 = game.C_eG; // Bright colors
                    color4 = game.C_eG0; // Muted/explosions

                    hp = 10;
                    exp_modifier = 1;
                    rotation = 0;
                    // SWARM spawns with no debris burst, but it still fades in from alpha 0.
                    spawn_effects = false;
                    shot_push = 0.8f;
                    score = 100;
                    break;

                case EnemyType.METEOR:
                    texture_index = 30;
                    texture_index2 = 31;
                    texture_index3 = 2;

                    scale.x = scale.y = ENEMY_SCALE * 1.25f;
                    size = 20;
                    proj_size_sq = (20 + 5) * (20 + 5);
                    player_collide_size_sq = (20 + 3) * (20 + 3);

                    max_speed = Random.Range(1, 1.5f);
                    deceleration = 0.01f;
                    avoidance = 0.05f;

                    color = game.C_black; // Shell
                    color2 = game.C_gray5; // Lines
                    color3 = game.C_eH; // Bright colors
                    color4 = game.C_eH0; // Muted/explosions

                    hp = 30;
                    exp_modifier = 2f;
                    rotation = Random.Range(0, 2 * Mathf.PI);
                    spawn_effects = true;

                    // METEOR travels along this fixed heading through MoveTargetDir until
                    // CollideReaction picks a new one.
                    target_dir = game.AngleToVector(rotation);
                    exp_push = 0.5f;

                    score = 300;
                    exp_shake = 0f;
                    break;

                case EnemyType.MINI:
                    texture_index = 34;
                    texture_index2 = 35;
                    texture_index3 = 4;

                    scale.x = scale.y = ENEMY_SCALE * 0.66666f;
                    size = 10;
                    proj_size_sq = 15 * 15;
                    player_collide_size_sq = (10 + 3) * (10 + 3);

                    max_speed = Random.Range(2, 3f);
                    deceleration = 0.01f;
                    avoidance = 0.02f;

                    color = game.C_black; // Shell
                    color2 = game.C_gray5; // Lines
                    color3 = game.C_eH; // Bright colors
                    color4 = game.C_eH0; // Muted/explosions_dull

                    hp = 10;
                    exp_modifier = 0.75f;

                    rotation = Random.Range(0, 2 * Mathf.PI);
                    target_dir = game.AngleToVector(rotation);
                    // An instant MINI is fully visible, already 75% recovered and moving at half
                    // speed along its heading. Without this branch it would fade in from rest.
                    if (instant)
                    {
                        alpha = 1;
                        recover = 0.75f;
                        // speed uses max_speed before the d_enemy_move scaling below, so the
                        // initial speed is half the unscaled cap.
                        speed = max_speed * 0.5f;
                        direction = target_dir;
                        movement = direction * speed;
                        spawn_effects = false;
                    }
                    else
                    {
                        spawn_effects = true;
                    }

                    score = 50;
                    shot_push = 1f;
                    break;

                case EnemyType.MINE:
                    texture_index = 32;
                    texture_index2 = 33;
                    texture_index3 = 3;

                    scale.x = scale.y = ENEMY_SCALE * 1.05f;
                    size = 15+1;
                    proj_size_sq = (15 + 1 + 5) * (15 + 1 + 5);
                    player_collide_size_sq = (15 + 1 + 3) * (15 + 1 + 3);

                    // MINE's branch in MaybeMove only rotates and checks contact, so this cap
                    // limits motion that comes from pushes and hits.
                    max_speed = 3;
                    deceleration = 0.015f;
                    avoidance = 0.3f*0.5f;

                    color = game.C_black; // Shell
                    color2 = game.C_white5; // Lines
                    color3 = game.C_eI; // Bright colors
                    color4 = game.C_eI0; // Muted/explosions

                    hp = 20;
                    exp_modifier = 1;
                    rotation = Random.Range(0, 2 * Mathf.PI);
                    spawn_effects = false;
                    timer = Random.Range(5.0f, 10f);
                    exp_push = 0.15f;

                    score = 150;
                    shot_push = 0.7f;
                    break;

                case EnemyType.REFLECTOR:
                    texture_index = 36;
                    texture_index2 = 37;
                    texture_index3 = 9;

                    scale.y = ENEMY_SCALE * 0.95f;
                    scale.x = ENEMY_SCALE;
                    size = 15 + 1;
                    proj_size_sq = (15 + 1 + 6) * (15 + 1 + 6);
                    player_collide_size_sq = (15 + 1 + 2) * (15 + 1 + 2);
                    max_speed = Random.Range(1f, 1.5f);
                    deceleration = 0.05f;
                    avoidance = 0.14f*0.5f;

                    color = game.C_black; // Shell
                    color2 = game.C_white5; // Lines
                    color3 = game.C_eF; // Bright colors
                    color4 = game.C_eF0; // Muted/explosions_dull

                    hp = 20;
                    exp_modifier = 1.75f;
                    // Faces along the vector from the closest player to this enemy, the same
                    // convention that SmoothTurnTowardsPlayerPursue uses for its target.
                    rotation = ClosestPlayerAngle();
                    reflective = true;
                    spawn_effects = true;
                    score = 1000;
                    shot_push = 0.6f;
                    break;

                case EnemyType.SHIELD:
                    texture_index = 38;
                    texture_index2 = 39;
                    texture_index3 = 10;

                    scale.x = scale.y = ENEMY_SCALE * 1.3f;
                    size = 20 + 1;
                    proj_size_sq = (20 + 1 + 5) * (20 + 1 + 5);
                    player_collide_size_sq = (20 + 1 + 3) * (20 + 1 + 3);
                    max_speed = Random.Range(2, 3f);
                    deceleration = 0.03f;
                    avoidance = 0.05f;

                    color = game.C_black; // Shell
                    color2 = game.C_white5; // Lines
                    color3 = game.C_eE; // Bright colors
                    color4 = game.C_eE0; // Muted/explosions_dull

                    hp = 60;
                    exp_modifier = 2.5f;
                    rotation = Random.Range(0, 2 * Mathf.PI);
                    spawn_effects = true;
                    // Set only for SHIELD; no code in this file reads it.
                    shielder = true;
                    exp_push = 0.5f;

                    score = 2000;
                    exp_shake = 0.8f;
                    break;

                case EnemyType.SPINNER:
                    texture_index = 40;
                    texture_index2 = 41;
                    texture_index3 = 11;
                    scale.y = ENEMY_SCALE * 1.25f;
                    scale.x = ENEMY_SCALE * 1.2f;
                    size = 19;
                    proj_size_sq = (19 + 5) * (19 + 5);
                    player_collide_size_sq = (19 + 3) * (19 + 3);
                    max_speed = Random.Range(1.0f, 1.5f);
                    deceleration = 0.01f;
                    avoidance = 0.05f;

                    color = game.C_black; // Shell
                    color2 = game.C_white5; // Lines
                    color3 = game.C_eC; // Bright colors
                    color4 = game.C_eC0; // Muted/explosions_dull

                    hp = 40;
                    exp_modifier = 2;
                    rotation = Random.Range(0, 2 * Mathf.PI);
                    spawn_effects = true;
                    exp_push = 0.75f;

                    score = 750;
                    exp_shake = 0.5f;
                    shot_push = 0.4f;
                    break;

                case EnemyType.CREEPER:
                    texture_index = 28;
                    texture_index2 = 29;
                    texture_index3 = 1;
                    
                    scale.x = ENEMY_SCALE * 0.85f;
                    scale.y = ENEMY_SCALE * 0.9f;
                    size = 15-2;
                    proj_size_sq = (16-2 + 4) * (16-2 + 4);
                    player_collide_size_sq = (15-2 + 3) * (15-2 + 3);

                    max_speed = Random.Range(2, 2.5f);
                    deceleration = 0.004f;
                    avoidance = 0.03f;

                    color = game.C_black; // Shell
                    color2 = game.C_white5; // Lines
                    color3 = game.C_eD; // Bright colors
                    color4 = game.C_eD0; // Muted/explosions_dull

                    hp = 10;
                    exp_modifier = 0.75f;

                    // An instant CREEPER (from a SPINNER) keeps the rotation it was given and
                    // starts at alpha 0.1, half recovered and moving at half speed. Otherwise it
                    // starts at rest, facing ClosestPlayerAngle.
                    if (instant)
                    {
                        alpha = 0.1f;
                        recover = 0.5f;
                        speed = max_speed * 0.5f;
                        spawn_effects = false;
                    }
                    else
                    {
                        speed = 0;
                        rotation = ClosestPlayerAngle();
                        spawn_effects = true;
                    }
                    // Both branches then align direction and movement with the chosen rotation, so
                    // movement is zero when speed is zero.
                    target_dir = game.AngleToVector(rotation);
                    direction = target_dir;
                    movement = direction * speed;
                    
                    score = 100;
                    shot_push = 0.6f;
                    break;

                case EnemyType.WHIRLY:
                    texture_index = 44;
                    texture_index2 = 45;
                    texture_index3 = 13;

                    scale.x = scale.y = ENEMY_SCALE * 0.95f;

                    size = 14;
                    proj_size_sq = (14 + 5) * (14 + 5);
                    player_collide_size_sq = (14 + 3) * (14 + 3);

                    max_speed = Random.Range(3.0f, 3.5f);
                    deceleration = 0.03f;
                    avoidance = 0.05f;

                    color = game.C_black; // Shell
                    color2 = game.C_white5; // Lines
                    color3 = game.C_eL; // Bright colors
                    color4 = game.C_eL0; // Muted/explosions_dull

                    hp = 20;
                    exp_modifier = 1;
                    rotation = Random.Range(0, 2 * Mathf.PI);
                    spawn_effects = true;

                    score = 200;
                    shot_push = 0.5f;
                    break;
            }
            // Applies the global difficulty factor to every type. real_max_speed keeps the scaled
            // value so that fade-in can ramp back up to it.
            max_speed *= game.d_enemy_move;
            real_max_speed = max_speed;
            // Practice mode cuts hp to about two thirds, so a SHIELD starts with about 40 instead
            // of 60.
            if (game.practice)
            {
                hp *= 0.666667f;
            }
            if (spawn_effects)
            {
                // The particle count scales with exp_modifier: 2 gives (int)(4 * 2) = 8, and 0.75
                // gives (int)3.0 = 3.
                game.particle_manager[(int)ParticleType.DEBRIS].CreateDebrisRotating(position, (int)(4 * exp_modifier), -0.1f, 0.1f, color3, color3, 0f, 0.1f, 0.0020f * exp_modifier, 0.003f * exp_modifier, 1f, 1.5f, 1f);
            }
        }
        
        #endregion

        #region destroy

        /// <summary>
        /// spawn_children permits METEOR splitting and, together with counts, the denser dot burst.
        /// counts decides whether score, the kill count and debris apply. ApplyDamage passes (true,
        /// true), player contact passes (false, false) and a BULLET wall hit passes (true, false).
        /// </summary>
        public void Destroy(bool spawn_children, bool counts)
        {
            // The alive guard turns repeat calls into no-ops, so several hits in one frame cannot
            // score twice.
            if (alive)
            {
                alive = false;
                // With size 0, a dead enemy adds nothing to the overlap radius that PushEnemies
                // computes for other enemies.
                size = 0;
                // Raises the fade byte of the current cell to at least 128 without lowering a
                // higher value. It runs before RemoveFromCell while cell still refers to this
                // enemy's cell.
                game.cell_manager.cells[cell].fade = (byte)Mathf.Max(game.cell_manager.cells[cell].fade, 128);
                RemoveFromCell();
                // The large-death path covers exp_modifier of 2 or more: BULLET, METEOR, SPINNER
                // and SHIELD.
                if (exp_modifier >= 2)
                {
                    // A scoring kill with children in single-player mode gets twice as many extra
                    // dots: with exp_modifier 2, 24 instead of 12.
                    if (counts && spawn_children && !game.two_player)
                    {
                        game.particle_manager[(int)ParticleType.DOT].CreateDotExplosion(position, (int)(12 * exp_modifier), 0.1f, 0.2f + 0.3f * exp_modifier, color2, color3, -0.015f, -0.010f);
                    }
                    else
                    {
                        game.particle_manager[(int)ParticleType.DOT].CreateDotExplosion(position, (int)(6 * exp_modifier), 0.1f, 0.2f + 0.3f * exp_modifier, color2, color3, -0.015f, -0.010f);
                    }
                    if (type == EnemyType.BULLET)
                    {
                        // Each game.sound_* counter below 1 allows one cue and is then
                        // incremented. Further deaths stay silent until that counter is lowered
                        // again, which caps simultaneous death sounds.
                        if (game.sound_bullet_die < 1)
                        {
                            game.sound_bullet_die++;
                            game.audio.PlayCuePos(6, position);
                        }
                    }
                    else if (type == EnemyType.SHIELD)
                    {
                        if (game.sound_shield_die < 1)
                        {
                            game.sound_shield_die++;
                            game.audio.PlayCuePos(9, position);
                        }
                    }
                    else
                    {
                        if (game.sound_large_die < 1)
                        {
                            game.audio.PlayCuePos(7, position);
                            game.sound_large_die++;
                        }
                    }
                }
                else
                {
                    // REFLECTOR (exp_modifier 1.75) falls into the small path but has its own cue.
                    if (type == EnemyType.REFLECTOR)
                    {
                        if (game.sound_reflect_die < 1)
                        {
                            game.audio.PlayCuePos(8, position);
                            game.sound_reflect_die++;
                        }
                    }
                    else
                    {
                        if (game.sound_small_die < 1)
                        {
                            game.audio.PlayCuePos(10, position);
                            game.sound_small_die++;
                        }
                    }
                }

                if (counts)
                {
                    game.AddEnemyKill();
                    game.AddScore(score, true);
                    // exp_modifier shrinks before the final bursts for non-scoring deaths, and for
                    // scoring deaths without children in single-player mode. For example, 2
                    // becomes 1.4, so the streak count is (int)(22 * 1.4) = 30.
                    if (!spawn_children && !game.two_player)
                    {
                        exp_modifier *= 0.7f;
                    }
                }
                else
                {
                    exp_modifier *= 0.7f;
                }

                // The debris burst only follows scoring kills, and its particle sizes scale with
                // scale.x.
                if (counts)
                {
                    game.particle_manager[(int)ParticleType.DEBRIS].CreateDebrisExplosion(position, (int)(5 * exp_modifier), 0.1f, 0.5f, color4, color3, 0.2f*scale.x, 0.4f*scale.x, 0.001f, 0.004f*scale.x, 0.7f, 1.2f, 1f);
                }

                game.particle_manager[(int)ParticleType.STAR].CreateStreakExplosion(position, (int)(22 * exp_modifier), 3, 7, color4, color3, -0.012f, -0.010f, Vector2.right * 0.15f + Vector2.up * 0.6f);
                game.particle_manager[(int)ParticleType.DOT].CreateDotExplosion(position, (int)(22 * exp_modifier), 0.3f + 0.9f * exp_modifier, 0.4f + 1.2f * exp_modifier, color3, color3, -0.015f, -0.010f);

                // A METEOR killed with spawn_children splits into four MINIs placed 3 to 5 units
                // away in random directions, each created instantly so it moves at once.
                if (spawn_children && type == EnemyType.METEOR)
                {
                    Vector2 v = Vector2.zero;
                    for (int i = 0; i < 4; i++)
                    {
                        v = game.RandomUnitVector() * (Random.Range(3.0f, 5.0f));
                        game.enemy_manager.CreateEnemyInstant(position + v, 0, EnemyType.MINI);
                    }
                }
            }
        }
        #endregion

        #region update

        // Update by one frame
        public void Update()
        {
            // alpha rises by FRAMETIME per frame and stops at 1. max_speed follows it, so the
            // enemy speeds up as it appears, and recover only starts climbing after fade-in ends.
            if (fade_in && alpha < 1)
            {
                alpha = Mathf.Min(alpha + RGame.FRAMETIME*1, 1);
                max_speed = real_max_speed*alpha;
            }
            else
            {
                recover = Mathf.Min(1, recover + 0.05f);
            }
            // Movement runs before flash and pulse are updated, so this frame's steering sees last
            // frame's pulse_out.
            MaybeMove();

            if (flash > 0)
            {
                // Clamped at 0, so the flash never goes negative.
                flash = Mathf.Max(0, flash - 0.1f);
            }
            // Maps the sine into 0..1: a sine of 1 gives 1 and a sine of -1 gives 0.
            pulse_out = 0.5f + 0.5f * Mathf.Sin(game.pulse * 3 + pulse_offset);
        }

        // Movement
        public void MaybeMove()
        {
            // Each type combines helpers that add motion or rotation. The shared
            // UpdateMotionComplex call at the end runs for every type, including types with no
            // case here.
            switch (type)
            {
                case EnemyType.BULLET:
                    frame_effect += RGame.FRAMETIME_RATIO;
                    // Charge phase: cap and accel are 0, so the heading stays locked while thrust
                    // along it fades out between 1500 and 2500 units from the player.
                    if (alternate)
                    {
                        SmoothTurnTowardsPlayerPursue(0, 0, 1500, 2500, 0.1f*game.d_enemy_move);

                        // Drops one trail particle each time the accumulator passes 0.5, then
                        // restarts it from 0.
                        if (frame_effect > 0.5f)
                        {
                            frame_effect = 0;
                            game.particle_manager[(int)ParticleType.DEBRIS2].CreateDebrisRotating(position, 1, -0.1f, 0.1f, color3, color3, 0.15f, 0.2f, 0.001f, 0.002f, 1.2f, 1.5f, 1f);
                        }
                    }
                    else
                    {
                        // Aim phase: spd is 0, so the bullet only turns, with the turn
                        // acceleration scaled by recover. Range 0..1 leaves target_mod near 0
                        // except when the player is in contact.
                        SmoothTurnTowardsPlayerPursue(0.2f*game.d_enemy_turn, 0.05f*game.d_enemy_turn*recover, 0, 1, 0);
                        timer -= RGame.FRAMETIME;
                        // When the countdown expires the bullet switches to the charge phase and
                        // releases an 8-piece debris burst. timer is not reset, so this happens
                        // once per life.
                        if (timer < 0)
                        {
                            alternate = true;
                            game.particle_manager[(int)ParticleType.DEBRIS2].CreateDebrisRotating(position, 8, -0.1f, 0.1f, color3, color3, 0.15f, 0.2f, 0.002f, 0.005f, 0.9f, 1.2f, 1f);
                        }
                    }
                    break;

                case EnemyType.CREEPER:
                
                    // CREEPER turns and thrusts at full strength within 1000 units, fading to zero
                    // at 1500. Its turning is scaled by recover.
                    SmoothTurnTowardsPlayerPursue(0.15f*game.d_enemy_turn, 0.04f*game.d_enemy_turn*recover, 1000, 1500, 0.05f*game.d_enemy_move);
                    break;

                case EnemyType.METEOR:
                    // METEOR and MINI drift along their fixed target_dir and check contact with
                    // the player; only their spin rates differ.
                    MoveTargetDir(0.1f*game.d_enemy_move);
                    AddRotation(0.02f);
                    CollidePlayerSimple();
                    break;

                case EnemyType.MINI:
                    MoveTargetDir(0.1f*game.d_enemy_move);
                    AddRotation(0.08f);
                    CollidePlayerSimple();
                    break;

                case EnemyType.MINE:
                    // MINE only spins slowly and checks player contact. It has no thrust of its
                    // own.
                    AddRotation(-0.01f);
                    CollidePlayerSimple();
                    break;

                case EnemyType.REFLECTOR:
                    // REFLECTOR turns slowly with a small cap and thrusts within 400..1300 units.
                    // Every 3 frame units it sheds a directional particle near its heading, offset
                    // by -π/4 plus a random ±1.1 rad.
                    SmoothTurnTowardsPlayerPursue(0.04f*game.d_enemy_turn, 0.005f*game.d_enemy_turn, 400, 1300, 0.12f*game.d_enemy_move);
                    frame_effect += RGame.FRAMETIME_RATIO;
                    if (frame_effect > 3f)
                    {
                        frame_effect = 0;
                        game.particle_manager[(int)ParticleType.DEBRIS2].CreateDebrisDirectional(position + movement, direction, speed, rotation - (float)(Math.PI*0.25) + Random.Range(-1*1.1f, 1*1.1f), color3, color3, 0.18f, 0.003f, 0.006f, 2, 2.5f, 1);
                    }
                    break;

                case EnemyType.SHIELD:
                    // SHIELD spins and checks contact, emitting two gradient particles every 0.5
                    // frame units.
                    AddRotation(-0.05f);
                    CollidePlayerSimple();
                    frame_effect += RGame.FRAMETIME_RATIO;
                    if (frame_effect > 0.5f)
                    {
                        frame_effect = 0;
                        game.particle_manager[(int)ParticleType.GRADIENT].CreateGradientDebris(position, 2, 0.25f, 0.75f, color, color3, -0.015f, -0.015f, 0.12f, 0.4f, 0.6f, -0.001f, 0.001f, 200f);
                    }
                    break;

                case EnemyType.SPINNER:
                    // SPINNER backs away from a player within 400 units, with strength scaled by
                    // recover.
                    MoveAwayPlayer(0.015f*recover*game.d_enemy_move, 400);
                    AddRotation(0.01f*game.d_enemy_turn);
                    // The spawn countdown runs faster when game.spawn_manager.spawn_mod is larger.
                    // Each expiry re-arms it at 0.5 to 0.6 seconds at the base rate.
                    randomizer -= RGame.FRAMETIME*game.spawn_manager.spawn_mod;
                    if (randomizer < 0)
                    {
                        randomizer = Random.Range(0.5f, 0.6f);
                        // Children alternate between 15 units ahead facing rotation and 15 units
                        // behind facing rotation + π, so successive CREEPERs leave from opposite
                        // sides.
                        if (alternate)
                        {
                            game.enemy_manager.CreateEnemyInstant(position + game.AngleToVector(rotation)*15, rotation, EnemyType.CREEPER);
                        }
                        else
                        {
                            game.enemy_manager.CreateEnemyInstant(position - game.AngleToVector(rotation)*15, rotation + (float)(Math.PI), EnemyType.CREEPER);
                        }
                        alternate = !alternate;
                    }
                    break;

                case EnemyType.SWARM:
                    // SWARM always steers toward the player with at least 30% thrust; see
                    // MoveTowardsPlayerCloseScale2.
                    MoveTowardsPlayerCloseScale2(0.1f*recover*game.d_enemy_move, 300, 700, 0.3f);
                    // Stretches the sprite with speed: at speed 4, y = 0.55 + 0.024 = 0.574 and x
                    // = 0.55 - 0.016 = 0.534.
                    scale.y = ENEMY_SCALE + 0.006f*speed;
                    scale.x = ENEMY_SCALE - 0.004f*speed;
                    break;

                case EnemyType.WHIRLY:
                    // WHIRLY circles by turning its drift heading -0.01 rad per frame (a full loop
                    // takes about 628 frames), while a weaker pull draws it toward a player within
                    // 1500 units.
                    MoveCircular(0.04f*game.d_enemy_move, -0.01f*game.d_enemy_turn);
                    MoveTowardsPlayerCloseScale(0.08f*game.d_enemy_move*recover, 0, 1500);
                    AddRotation(0.08f);
                    break;
            }
            // Shared motion update from EntityBase, applied after all per-type steering for this
            // frame.
            UpdateMotionComplex();
        }

        /// <summary>
        /// Per-type reaction to a collision that set collide_normal. Types without a case ignore
        /// collisions here.
        /// </summary>
        public void CollideReaction()
        {
            switch (type)
            {
                case EnemyType.METEOR:
                    // Bounces METEOR to the angle opposite collide_normal, randomised by ±π/4. It
                    // then clears all motion so the new heading starts from rest with a single
                    // impulse of half max_speed.
                    target_dir = game.AngleToVector(game.VectorToAngle(collide_normal) + (float)Math.PI + Random.Range(-1*0.25f*Mathf.PI, 1*0.25f*Mathf.PI));
                    movement.x = movement.y = direction.x = direction.y = 0;
                    speed = 0;
                    AddMotionOnce(target_dir*max_speed*0.5f);
                    break;

                case EnemyType.MINI:
                    // MINI bounces the same way with a wider spread of ±π/3.
                    target_dir = game.AngleToVector(game.VectorToAngle(collide_normal) + (float)Math.PI + Random.Range(-1*Mathf.PI/3, 1*Mathf.PI/3));
                    movement.x = movement.y = direction.x = direction.y = 0;
                    speed = 0;
                    AddMotionOnce(target_dir*max_speed*0.5f);
                    break;

                case EnemyType.BULLET:
                    // Only a charging BULLET reacts. Above speed 1 it dies without score. Slower
                    // contacts chip 0.2 hp, so 80 hp lasts 400 slow contacts.
                    if (alternate)
                    {
                        if (speed > 1)
                        {
                            Destroy(true, false);
                        }
                        else
                        {
                            hp -= 0.2f;
                            if (hp <= 0)
                            {
                                Destroy(true, false);
                            }
                        }
                    }
                    break;
            }
        }

        #region funcs

        /// <summary>
        /// cap limits the turn per call, accel is the fraction of the angle difference applied,
        /// range and range2 set the full-thrust and zero-thrust distances, and spd is the thrust
        /// along the current heading. Player data refreshes only on matching-parity frames; turning
        /// and thrust use the cached values on every frame.
        /// </summary>
        public void SmoothTurnTowardsPlayerPursue(float cap, float accel, float range, float range2, float spd)
        {
            if (enemy_num % 2 == game.frame_counter_2)
            {
                // Points from the closest player to this enemy, the same convention that
                // ClosestPlayerAngle uses.
                target_dir = position - game.ClosestPlayerPosition(position);
                target_dist_sq = target_dir.SqrMagnitude();
                // Any contact destroys the enemy through CollideWithPlayer. The player is only
                // damaged by a fully faded-in enemy, and game.last_close_player picks which one.
                if (target_dist_sq < player_collide_size_sq)
                {
                    CollideWithPlayer();
                    if (alpha > 0.99f)
                        game.player_manager.player[game.last_close_player].ApplyDamage();
                }
                else if (target_dist_sq < range2*range2)
                {
                    if (target_dist_sq < range*range)
                    {
                        target_mod = 1;
                    }
                    else
                    {
                        // Linear falloff between the ranges. With 1000 and 1500 and a distance of
                        // 1250: (1500 - 1250) / 500 = 0.5.
                        target_mod = (range2 - (Mathf.Sqrt(target_dist_sq)))/(range2 - range);
                    }
                }
                else
                {
                    target_mod = 0;
                }
            }
            // Thrust follows the current rotation rather than target_dir, so the enemy accelerates
            // along whatever heading it has already turned to.
            AddMotion(game.AngleToVector(rotation)*spd*target_mod);
            target_rot = game.VectorToAngle(target_dir);
            float angle_diff = game.AngleDiff(target_rot, rotation);
            angle_diff = accel*angle_diff;
            // Clamps the turn step to ±cap. With accel 0.15 and an angle difference of 2 rad, 0.3
            // is cut down to a cap of 0.15.
            if (angle_diff < -cap)
            {
                angle_diff = -cap;
            }
            else if (angle_diff > cap)
            {
                angle_diff = cap;
            }
            // The C# % keeps the sign of the dividend, so rotation stays within (-2π, 2π) rather
            // than 0..2π.
            rotation = (rotation - angle_diff)%(float)(2*Math.PI);
        }

        /// <summary>
        /// Contact-only check for types that steer by other means. It runs on refresh frames only,
        /// so contact is detected on those frames.
        /// </summary>
        public void CollidePlayerSimple()
        {
            if (enemy_num % 2 == game.frame_counter_2)
            {
                if ((game.ClosestPlayerPosition(position) - position).SqrMagnitude() < player_collide_size_sq)
                {
                    CollideWithPlayer();
                    if (alpha > 0.99f)
                        game.player_manager.player[game.last_close_player].ApplyDamage();
                }
            }
        }

        /// <summary>
        /// Angle of the vector from the closest player to this enemy.
        /// </summary>
        public float ClosestPlayerAngle()
        {
            return game.VectorToAngle(position - game.ClosestPlayerPosition(position));
        }

        /// <summary>
        /// Adds a constant push along target_dir, which Create or CollideReaction sets.
        /// </summary>
        public void MoveTargetDir(float spd)
        {
            AddMotion(target_dir*spd);
        }

        /// <summary>
        /// target_dir here points toward the player and is normalised only inside dist. Thrust is
        /// applied away from the player on every frame while the cached squared distance stays
        /// inside dist.
        /// </summary>
        public void MoveAwayPlayer(float strength, float dist)
        {
            if (enemy_num % 2 == game.frame_counter_2)
            {
                target_dir = game.ClosestPlayerPosition(position) - position;
                target_dist_sq = target_dir.SqrMagnitude();
                if (target_dist_sq < player_collide_size_sq)
                {
                    CollideWithPlayer();
                    if (alpha > 0.99f)
                        game.player_manager.player[game.last_close_player].ApplyDamage();
                }
                else if (target_dist_sq < dist*dist)
                {
                    target_dir.Normalize();
                }
            }
            if (target_dist_sq < dist*dist)
                AddMotion(target_dir*-strength);
        }

        /// <summary>
        /// Within range the thrust is full; between range and range2 it falls off linearly; beyond
        /// range2 it stops. WHIRLY passes range 0, so with range2 1500 a distance of 750 gives
        /// (1500 - 750) / 1500 = 0.5.
        /// </summary>
        public void MoveTowardsPlayerCloseScale(float strength, float range, float range2)
        {
            if (enemy_num % 2 == game.frame_counter_2)
            {
                target_dir = game.ClosestPlayerPosition(position) - position;
                target_dist_sq = target_dir.SqrMagnitude();
                if (target_dist_sq < player_collide_size_sq)
                {
                    CollideWithPlayer();
                    if (alpha > 0.99f)
                        game.player_manager.player[game.last_close_player].ApplyDamage();
                }
                else if (target_dist_sq < range2*range2)
                {
                    if (target_dist_sq < range*range)
                    {
                        target_dir.Normalize();
                        target_mod = 1;
                    }
                    else
                    {
                        float dist = Mathf.Sqrt(target_dist_sq);
                        target_mod = (range2 - (dist))/(range2 - range);
                        // Dividing by the distance already computed normalises the vector without
                        // a second square root.
                        target_dir /= dist;
                    }
                }
                else
                {
                    target_mod = 0;
                }
            }
            AddMotion(target_dir*strength*target_mod);
        }

        /// <summary>
        /// Like MoveTowardsPlayerCloseScale, but has no cut-off past range2: target_mod is floored
        /// at min_mod. For SWARM (300, 700, 0.3), a distance of 500 gives 0.5, and 650 gives 0.125,
        /// raised to 0.3.
        /// </summary>
        public void MoveTowardsPlayerCloseScale2(float strength, float range, float range2, float min_mod)
        {
            if (enemy_num % 2 == game.frame_counter_2)
            {
                target_dir = game.ClosestPlayerPosition(position) - position;
                target_dist_sq = target_dir.SqrMagnitude();
                // Sets the facing from the current velocity direction on refresh frames, so SWARM
                // points where it moves.
                rotation = game.VectorToAngle(direction);
                if (target_dist_sq < player_collide_size_sq)
                {
                    CollideWithPlayer();
                    if (alpha > 0.99f)
                        game.player_manager.player[game.last_close_player].ApplyDamage();
                }
                else if (target_dist_sq < range*range)
                {
                    target_dir.Normalize();
                    target_mod = 1;
                }
                else
                {
                    float dist = Mathf.Sqrt(target_dist_sq);
                    target_mod = Mathf.Max(min_mod, (range2 - (dist))/(range2 - range));
                    target_dir /= dist;
                }
            }
            AddMotion(target_dir*strength*target_mod);
        }

        /// <summary>
        /// Moves the enemy away from its current spot, biased 5% toward the closest player plus a
        /// random offset of 100 to 300 times modifier.
        /// </summary>
        public void WarpToNewLocation(float min_range_sq, float modifier)
        {
            Vector2 pos = game.ClosestPlayerPosition(position);
            Vector2 candidate = position*0.95f + pos*0.05f;
            candidate += game.RandomUnitVector()*(modifier*Random.Range(100.0f, 300.0f));
            // If the candidate is within sqrt(min_range_sq) of the current position, the enemy is
            // instead placed 150 to 600 times modifier from the player.
            if ((candidate - position).SqrMagnitude() < min_range_sq)
                position = pos + game.RandomUnitVector()*(modifier*Random.Range(150.0f, 600.0f));
            else
                position = candidate;
            CollideWithBorders(true);
            // After clamping to the borders, an enemy still within the minimum range of the player
            // retries with half the squared range and 0.9 times the modifier. For example, 40000
            // (200 units) becomes 20000 (about 141 units).
            if ((position - pos).SqrMagnitude() < min_range_sq)
            {
                WarpToNewLocation(min_range_sq*0.5f, modifier*0.9f);
            }
        }

        /// <summary>
        /// Interpolates between sz1 and sz2 by pulse_out: with 0.5 and 0.6 and a pulse of 0.5, both
        /// axes become 0.55.
        /// </summary>
        public void PulseScale(float sz1, float sz2)
        {
            scale.x = sz1 + (sz2 - sz1)*pulse_out;
            scale.y = scale.x;
        }

        public void SlightCircularMovement(float strength)
        {
            AddMotion(strength*game.AngleToVector(rotation));
        }

        /// <summary>
        /// The rate is scaled by FRAMETIME_RATIO. Because % keeps the sign, negative spins such as
        /// MINE's and SHIELD's stay in (-2π, 0].
        /// </summary>
        public void AddRotation(float rot)
        {
            rotation = (rotation + rot*RGame.FRAMETIME_RATIO)%(2*Mathf.PI);
        }

        /// <summary>
        /// Turns randomizer by rot per call, not scaled by frame time, and pushes along that angle,
        /// tracing a circle whose radius depends on speed / rot.
        /// </summary>
        public void MoveCircular(float speed, float rot)
        {
            randomizer += rot;
            randomizer %= (float)(2*Math.PI);
            Vector2 dir = game.AngleToVector(randomizer);
            AddMotion(dir*speed);
        }

        /// <summary>
        /// Builds a point ahead of the closest player along its rotation, at a distance of
        /// max(range, current distance), and pushes away from it if within range. With range 200
        /// and distance 500, the point is 500 units ahead of the player.
        /// </summary>
        public void AvoidPlayerFiring(float strength, float range)
        {
            // Determine which player is closest
            Player p = game.ClosestPlayer(position);
            Vector2 fire_target = p.position;
            float fire_dist = (fire_target - position).magnitude;
            fire_dist = Mathf.Max(range, fire_dist);
            fire_target += fire_dist*game.AngleToVector(p.rotation);
            MoveAwayPosition(fire_target, strength, range);
        }

        /// <summary>
        /// Same clamped, proportional turn as the pursue helper, but toward a supplied angle.
        /// </summary>
        public void SmoothTurnTowardsRotation(float cap, float accel, float rot)
        {
            float angle_diff = game.AngleDiff(rot, rotation);
            angle_diff = accel*angle_diff;
            if (angle_diff < -cap)
            {
                angle_diff = -cap;
            }
            else if (angle_diff > cap)
            {
                angle_diff = cap;
            }

            rotation = (rotation - angle_diff)%(float)(2*Math.PI);
        }

        /// <summary>
        /// Adding π aims at the direction from the player to the enemy, matching
        /// ClosestPlayerAngle. target_rot is refreshed only on matching-parity frames.
        /// </summary>
        public void SmoothTurnTowardsPlayer(float cap, float accel)
        {
            if (enemy_num % 2 == game.frame_counter_2)
                target_rot = game.VectorToAngle(game.ClosestPlayerPosition(position) - position) + (float)Math.PI;
            float angle_diff = game.AngleDiff(target_rot, rotation);
            angle_diff = accel*angle_diff;
            if (angle_diff < -cap)
            {
                angle_diff = -cap;
            }
            else if (angle_diff > cap)
            {
                angle_diff = cap;
            }

            rotation = (rotation - angle_diff)%(float)(2*Math.PI);
        }

        /// <summary>
        /// Adds π to the angle of dir, like SmoothTurnTowardsPlayer, and turns without any frame
        /// throttling.
        /// </summary>
        public void SmoothTurnTowardsDirection(float cap, float accel, Vector2 dir)
        {
            float target = game.VectorToAngle(dir) + (float)Math.PI;
            float angle_diff = game.AngleDiff(target, rotation);
            angle_diff = accel*angle_diff;
            if (angle_diff < -cap)
            {
                angle_diff = -cap;
            }
            else if (angle_diff > cap)
            {
                angle_diff = cap;
            }

            rotation = (rotation - angle_diff)%(float)(2*Math.PI);
        }

        /// <summary>
        /// Pushes directly away from v at a constant strength while v is within range; beyond range
        /// it does nothing.
        /// </summary>
        public void MoveAwayPosition(Vector2 v, float strength, float range)
        {
            Vector2 diff = v - position;
            if (diff.SqrMagnitude() < range*range)
            {
                diff.Normalize();
                AddMotion(diff*-strength);
            }
        }

        /// <summary>
        /// Combines a pull toward the cached target player with a push away from the point ahead of
        /// its aim, as in AvoidPlayerFiring, but using the cached distance.
        /// </summary>
        public void MoveTowardsPlayerAvoid(float t_strength, float a_strength, float range)
        {
            if (enemy_num % 2 == game.frame_counter_2)
            {
                target_player = game.ClosestPlayer(position);
                target_dir = target_player.position - position;
                target_dist = target_dir.magnitude;
                // Dividing by at least 1 avoids division by zero. Below one unit of distance the
                // vector is shorter than unit length.
                target_dir_normal = target_dir/Mathf.Max(1f, target_dist);
            }
            AddMotion(target_dir_normal*t_strength);
            if (target_player != null)
            {
                float fire_dist = Mathf.Max(range, target_dist);
                Vector2 fire_target = target_player.position + fire_dist*game.AngleToVector(target_player.rotation);
                MoveAwayPosition(fire_target, a_strength, range);
            }
        }

        /// <summary>
        /// Unity's Normalize leaves a near-zero vector at zero, so an enemy exactly on the player
        /// adds no motion.
        /// </summary>
        public void MoveTowardsPlayer(float strength)
        {
            var diff = game.ClosestPlayerPosition(position) - position;
            diff.Normalize();
            AddMotion(diff*strength);
        }

        /// <summary>
        /// Keeps the enemy in a band: inside close_range it pushes away, beyond far_range it pulls
        /// in, and between them it adds nothing.
        /// </summary>
        public void MovePlayerRange(float close_s, float far_s, float close_range, float far_range)
        {
            if (enemy_num % 2 == game.frame_counter_2)
            {
                target_dir = game.ClosestPlayerPosition(position) - position;
                target_dist = target_dir.magnitude;
                target_dir_normal = target_dir/Mathf.Max(1f, target_dist);
            }
            if (target_dist < close_range)
            {
                AddMotion(target_dir_normal*-close_s);
            }
            else if (target_dist > far_range)
            {
                AddMotion(target_dir_normal*far_s);
            }
        }

        /// <summary>
        /// Performs no refresh of its own and relies on target_dist and target_dir_normal cached by
        /// another helper earlier.
        /// </summary>
        public void MovePlayerRangeSimple(float close_s, float far_s, float close_range, float far_range)
        {
            if (target_dist < close_range)
            {
                AddMotion(target_dir_normal*-close_s);
            }
            else if (target_dist > far_range)
            {
                AddMotion(target_dir_normal*far_s);
            }
        }

        /// <summary>
        /// Returns true when it applied the pull, that is, when the cached distance exceeds
        /// far_range.
        /// </summary>
        public bool MoveTowardsPlayerFarSimple(float strength, float far_range)
        {
            if (enemy_num % 2 == game.frame_counter_2)
            {
                target_dir = game.ClosestPlayerPosition(position) - position;
                target_dist = target_dir.magnitude;
                target_dir_normal = target_dir/Mathf.Max(1f, target_dist);
            }
            if (target_dist > far_range)
            {
                AddMotion(target_dir_normal*strength);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the cached distance is inside range and the pull was applied.
        /// </summary>
        public bool MoveTowardsPlayerNearSimple(float strength, float range)
        {
            if (enemy_num % 2 == game.frame_counter_2)
            {
                target_dir = game.ClosestPlayerPosition(position) - position;
                target_dist = target_dir.magnitude;
                target_dir_normal = target_dir/Mathf.Max(1f, target_dist);
            }
            if (target_dist < range)
            {
                AddMotion(target_dir_normal*strength);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Recomputes the distance on every call and pulls only when inside range.
        /// </summary>
        public void MoveTowardsPlayerNear(float strength, float range)
        {
            var diff = game.ClosestPlayerPosition(position) - position;
            if (diff.SqrMagnitude() < range*range)
            {
                diff.Normalize();
                AddMotion(diff*strength);
            }
        }

        /// <summary>
        /// Recomputes on every call and returns whether the player was farther than range and was
        /// pulled toward.
        /// </summary>
        public bool MoveTowardsPlayerFar(float strength, float range)
        {
            var diff = game.ClosestPlayerPosition(position) - position;
            if (diff.SqrMagnitude() > range*range)
            {
                diff.Normalize();
                AddMotion(diff*strength);
                return true;
            }
            return false;
        }

        public void MoveTowardsPlayerClose(float strength, float range)
        {
            var diff = game.ClosestPlayerPosition(position) - position;
            if (diff.SqrMagnitude() < range*range)
            {
                diff.Normalize();
                AddMotion(diff*strength);
            }
        }

        /// <summary>
        /// Skips targets within 0.01 units to avoid dividing by a near-zero distance.
        /// </summary>
        public void MoveTowardsPos(float strength, Vector2 pos)
        {
            var diff = pos - position;
            float dist = diff.magnitude;
            if (dist > 0.01f)
            {
                diff /= dist;
                AddMotion(diff*strength);
            }
        }

        // Returns true if this object was damaged and false if it deflected
        public bool ApplyDamage(float dmg, Vector2 dir, Vector2 pos, bool super, float push, float antishield)
        {
            // Plain hit path: unshielded, non-reflective and vulnerable enemies always take full
            // damage. The method returns true here even when the hit is lethal.
            if (!shielded && !reflective && !invulnerable)
            {
                hp -= dmg;
                game.shots_hit += 1;
                if (hp <= 0)
                {
                    Destroy(true, true);
                }
                else
                {
                    // A non-lethal hit flashes the enemy and knocks it back by 0.1 * push along
                    // the shot direction.
                    flash = 0.6f;
                    AddMotionOnce(dir * (0.1f * push));
                    if (game.sound_hit < 1)
                    {
                        game.audio.PlayCuePos(11, position);
                        game.sound_hit += 1;
                    }
                }
            }
            else if (reflective && !shielded)
            {
                // A dot product below -0.4 means the shot's direction opposes the REFLECTOR's
                // facing vector, so the shot hit the front.
                float reflect_degree = Vector2.Dot(dir,game.AngleToVector(rotation));
                if (reflect_degree < -0.4f)
                {
                    // A super shot pierces the reflecting front, but its damage is scaled by
                    // antishield.
                    if (super)
                    {
                        hp -= (dmg*antishield);
                        game.shots_hit += 1;
                        if (hp <= 0)
                        {
                            Destroy(true, true);
                        }
                        else
                        {
                            flash = 0.6f;
                            AddMotionOnce(dir * (0.1f * push));
                            if (game.sound_hit < 1)
                            {
                                game.audio.PlayCuePos(11, position);
                                game.sound_hit += 1;
                            }
                        }
                    }
                    else
                    {
                        // A normal shot on the front is deflected: the knock-back is shot_push *
                        // push, sparks spread perpendicular to the facing, and the shot counts as
                        // blocked.
                        AddMotionOnce(dir*(shot_push*push));
                        game.particle_manager[(int)ParticleType.GRADIENT].CreateSpreadGradientPoint(pos, 2, rotation + (float)(Math.PI*0.5), 0, 1.5f, color2, color3, -0.020f, -0.015f, 0.15f, 0.4f, 0.5f);
                        game.shots_blocked++;
                        if (game.sound_shield < 1)
                        {
                            game.audio.PlayCuePos(12, position);
                            game.sound_shield += 1;
                        }
                        return false;
                    }
                }
                else
                {
                    // Shots striking the side or back of a REFLECTOR take full damage as usual.
                    hp -= dmg;
                    game.shots_hit += 1;
                    if (hp <= 0)
                    {
                        Destroy(true, true);
                    }
                    else
                    {
                        flash = 0.6f;
                        AddMotionOnce(dir * (0.1f * push));
                        if (game.sound_hit < 1)
                        {
                            game.audio.PlayCuePos(11, position);
                            game.sound_hit += 1;
                        }
                    }
                }
            }
            else
            {
                // Remaining case: shielded, or invulnerable without reflection. Only a super shot
                // gets through, scaled by antishield.
                if (super)
                {
                    hp -= (dmg * antishield);
                    game.shots_hit += 1;
                    if (hp <= 0)
                    {
                        Destroy(true, true);
                    }
                    else
                    {
                        flash = 0.6f;
                        AddMotionOnce(dir * (0.1f * push));
                        if (game.sound_hit < 1)
                        {
                            game.audio.PlayCuePos(11, position);
                            game.sound_hit += 1;
                        }
                    }
                }
                else
                {
                    // A shielded enemy blocks with shot_push knock-back and sparks in game.C_eE.
                    // An invulnerable one takes a fixed 0.1 knock-back and sparks in its own
                    // color3.
                    if (!invulnerable)
                    {
                        AddMotionOnce(dir * shot_push);
                        float spread_rot = game.VectorToAngle(dir) + (float)Math.PI / 2;
                        game.particle_manager[(int)ParticleType.GRADIENT].CreateSpreadGradientPoint(pos, 3, spread_rot, 0, 1.5f, game.C_eE, game.C_eE, -0.020f, -0.015f, 0.15f, 0.4f, 0.5f);
                        if (game.sound_shield < 1)
                        {
                            game.audio.PlayCuePos(12, position);
                            game.sound_shield += 1;
                        }
                    }
                    else
                    {
                        AddMotionOnce(dir * 0.1f);
                        float spread_rot = game.VectorToAngle(dir) + (float)Math.PI / 2;
                        game.particle_manager[(int)ParticleType.GRADIENT].CreateSpreadGradientPoint(pos, 3, spread_rot, 0, 1.5f, color3, color3, -0.020f, -0.015f, 0.15f, 0.4f, 0.5f);
                        if (game.sound_shield < 1)
                        {
                            game.audio.PlayCuePos(12, position);
                            game.sound_shield += 1;
                        }
                    }
                    // Every non-super hit in this branch counts as blocked and returns false, so
                    // the caller knows the shot was deflected.
                    game.shots_blocked++;
                    return false;
                }
            }
            return true;
        }

        // Push enemies away from neighbours and take hits from projectiles
        public void PushEnemies()
        {
            // Scans the nine cells from cell_offset around this enemy's cell, pushing apart
            // overlapping enemies and resolving projectile hits.
            int num_objs, cell_num;
            int tempn;
            float intersect, dist, push_mod;
            Vector2 u;
            for (int x = 0; x < 9; x++)
            {
                cell_num = cell + game.cell_manager.cell_offset[x];
                num_objs = game.cell_manager.cells[cell_num].num_objs;
                for (int z = 0; z < num_objs; z++)
                {
                    if (game.cell_manager.cells[cell_num].object_types[z] == EntityType.ENEMY)
                    {
                        tempn = game.cell_manager.cells[cell_num].object_nums[z];
                        // Only neighbours with a higher number are handled, and both enemies are
                        // pushed, so each pair is resolved once per frame rather than twice.
                        if (tempn > enemy_num)
                        {
                            u = game.enemy_manager.enemy[tempn].position - position;
                            dist = u.SqrMagnitude();
                            intersect = (size + game.enemy_manager.enemy[tempn].size) * (size + game.enemy_manager.enemy[tempn].size);
                            if (dist < intersect)
                            {
                                // The push grows with overlap. Two size-15 enemies give intersect
                                // = 900; at a squared distance of 450, push_mod = 0.1 + 0.5 = 0.6.
                                push_mod = 0.1f + (intersect - dist)/intersect;
                                u.Normalize();
                                // Pushes the pair in opposite directions along their separation,
                                // each scaled by its own avoidance, so a low-avoidance enemy gets
                                // shoved less.
                                AddMotion(u*(-avoidance*push_mod));
                                game.enemy_manager.enemy[tempn].AddMotion(u*(game.enemy_manager.enemy[tempn].avoidance*push_mod));
                            }
                        }
                    }
                    else if (game.cell_manager.cells[cell_num].object_types[z] == EntityType.PROJECTILE)
                    {
                        tempn = game.cell_manager.cells[cell_num].object_nums[z];
                        u = position - game.projectile_manager.projectile[tempn].position;
                        // The alive check stops later projectiles in the scan from hitting an
                        // enemy that an earlier one already destroyed.
                        if (alive && u.SqrMagnitude() < proj_size_sq)
                        {
                            float dmg = game.projectile_manager.projectile[tempn].damage;
                            bool damaged = ApplyDamage(dmg, game.projectile_manager.projectile[tempn].direction, game.projectile_manager.projectile[tempn].position, game.projectile_manager.projectile[tempn].super, game.projectile_manager.projectile[tempn].push, game.projectile_manager.projectile[tempn].antishield);
                            // The projectile is destroyed either way, with true passed when the
                            // shot was deflected rather than absorbed.
                            game.projectile_manager.projectile[tempn].Destroy(!damaged);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Player contact kills the enemy with no score and no children. The caller decides
        /// separately whether the player is damaged.
        /// </summary>
        public void CollideWithPlayer()
        {
            Destroy(false, false);
        }

        #endregion

        #endregion
    }
}
