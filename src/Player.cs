/*
 * Drives one ship each update. It turns stick, button and mouse input into move and aim vectors,
 * runs super fire against a cool-down meter that can overheat, counts a held bomb button down to a
 * remote detonation, and paces shots through refire. Update runs the spawn fade-in and
 * invulnerability, then calls ProcessInput (which calls SetMoveSpeed and MaybeFire), then
 * UpdateColor. Create must run before Update, since it calls Respawn and then sets the spawn
 * position. Destroy spends a life and calls Create again at the stored origin, keeping weapon and
 * upgrades; effects go through the shared game object's particle, audio and achievement managers.
 */
using UnityEngine;

namespace Ralvelia {
    /// <summary>
    /// Inherits position, direction, movement, speed, max_speed, size, rotation, alive and game
    /// from EntityBase, as used throughout this class.
    /// </summary>
    public class Player : EntityBase {
        /// <summary>
        /// Full bomb charge in refire units. Holding the bomb button counts bomb_refire down from
        /// this value by FRAMETIME_RATIO per update, so at a ratio of 1 a detonation takes 25
        /// updates of holding.
        /// </summary>
        public static float BOMB_REFIRE = 25.0f;
        /// <summary>
        /// Range radius of 37 kept already squared, 37 × 37 = 1369.
        /// </summary>
        public const float PLAYER_RANGE_SQ = 37.0f * 37.0f;

        /// <summary>
        /// Smoothing weights for movement in SetMoveSpeed. Each update keeps 65 percent of the old
        /// velocity and adds 35 percent of the target, so from rest toward a target of 4 the speed
        /// goes 1.4, 2.31, 2.90 over three updates.
        /// </summary>
        private const float quick_in = 0.35f; 
        private const float quick_out = 0.65f;

        /// <summary>
        /// Weights the same blend uses while super firing; they hold the same values as the normal
        /// pair.
        /// </summary>
        private const float sf_quick_in = 0.35f;
        private const float sf_quick_out = 0.65f;
        
        public int player_num;
        public int quad;         // warzone quad (spawn/respawn position), not used in the beta

        /// <summary>
        /// Visibility from 0 to 1. Respawn sets it to 0, Update fades it in, and SetMoveSpeed
        /// scales movement by its cube, so at 0.5 the ship moves at one eighth of full speed.
        /// </summary>
        public float alpha;  

        /// <summary>
        /// Palette refilled on every update by UpdateColor from one of two shared sets, chosen by
        /// player number and the game's invert flag.
        /// </summary>
        public Color color0;
        public Color color;
        public Color color2;
        public Color color3;

        public Vector2 scale;
        public Vector2 scale2;
        /// <summary>
        /// Phase in radians, wrapped at 2π; pulse_out maps its sine into the range 0 to 1.
        /// </summary>
        public float pulse; 
        public float pulse_out;
        public Vector2 origin;

        /// <summary>
        /// Countdown to the next shot. MaybeFire lowers it by 1.1 per frame ratio and reloads it
        /// after a shot; ProcessInput lowers it by 1 while not aiming, and when it reaches zero it
        /// marks no_firing.
        /// </summary>
        public float refire;
        public bool super_firing;
        
        /// <summary>
        /// Super-fire heat budget from 0 to 1. It drains while super firing and refills otherwise;
        /// reaching 0 sets cooling_down until it is back at 1.
        /// </summary>
        public float cool_down_meter;

        /// <summary>
        /// 0 selects the four-bullet weapon and 1 the two-shot laser weapon in MaybeFire;
        /// SwitchWeapon toggles between them.
        /// </summary>
        public int weapon_type;

        // inv_timer counts down to zero once the player re-appears. While it is > 0 the player
        // can do stuff if invuln = false, such as shooting, powering up, etc.
        // Once it hits zero, the player can be hit by enemies and any other lethal actions
        public float inv_timer;

        // indicates if player is transitioning from first respawn state to second, so that
        // the spawn sound is only heard once instead of twice across both states.
        bool spawn_sound;

        /// <summary>
        /// Accumulates FRAMETIME_RATIO and gates particle bursts. Bursts happen only once it
        /// exceeds 0.5, after which it is reset, so at a ratio of 0.25 they come every third
        /// update.
        /// </summary>
        public float frame_effect;
        /// <summary>
        /// 1 while super firing or cooling down, else 0; a change starts flash.
        /// </summary>
        public int texture_index;
        /// <summary>
        /// Brief highlight. It is set to 0.9 when entering texture 1 and to at least 0.6 when
        /// leaving it, then lowered by FRAMETIME each update down to 0.
        /// </summary>
        public float flash;

        /// <summary>
        /// Set after a detonation so that a still-held bomb button charges nothing until it is let
        /// go; cleared on release.
        /// </summary>
        bool need_to_release;
        public float boost;

        /// <summary>
        /// Owned upgrades by slot. This class reads slot 0 for faster refire, 2 and 3 for alternate
        /// projectile types, 4 for cool-down rates, 5 for super-fire movement, 7 to enable bombs
        /// and 8 for move speed.
        /// </summary>
        public bool[] upgrades = new bool[10];
        /// <summary>
        /// Names of owned upgrades, packed from the front by SetUpgradeNames; it starts with five
        /// entries.
        /// </summary>
        public string[] upgrade_names = {"","","","",""};

        // upgrade effects are stored as player vars

        public float super_usage;
        
        /// <summary>
        /// Set once refire runs out with no aiming. It raises move speed and the cool-down recharge
        /// rate, and is cleared only on an aiming update that calls MaybeFire.
        /// </summary>
        public bool no_firing;
        /// <summary>
        /// Overheat state. While set, super fire, aim rotation and shooting are off, and the meter
        /// refills at its overheat rate.
        /// </summary>
        public bool cooling_down;
        /// <summary>
        /// Builds up faster the further the meter falls below 0.5, and plays a warning cue each
        /// time it passes 1.2.
        /// </summary>
        public float cool_warning;
        public float bomb_refire;
        /// <summary>
        /// Set while the bomb button is held with bombs enabled. It blocks rotation and firing and
        /// stops no_firing from raising move speed.
        /// </summary>
        public bool bomb_charging;
        public bool alternate;
        /// <summary>
        /// Set to 1 on a weapon switch and lowered by FRAMETIME on updates without a switch press.
        /// </summary>
        public float switch_weapon_fade;

        /// <summary>
        /// Top speeds before the game multiplier, for idle, normal firing and super firing in that
        /// order; see SetMoveSpeed.
        /// </summary>
        public float max_nf_speed = 5.2f;
        public float max_normal_speed = 4.0f;
        public float max_sf_speed = 2.0f;

        /// <summary>
        /// Flips on each super laser shot without upgrade 0, so only every other such shot gets an
        /// extra refire step.
        /// </summary>
        public bool super_alt;

        // player has his own methodology since his update loop contains complex logic while
        // most other entities probably don't need to take the same non-data oriented approach
        
        public Player( RGame g ){
            game = g;
            // Starts dead, so PlayerManager skips it until Create runs.
            alive = false;
        }
        
        /// <summary>
        /// Respawn resets all transient state but sets neither position nor rotation, so both are
        /// set afterward. With reset false, weapon and upgrades carry over, which Destroy relies
        /// on.
        /// </summary>
        public void Create( Vector2 p, float rot, int p_num, bool reset ){
            Respawn( p, p_num );

            // create player data such as position
            position = p;
            // Kept so Destroy can bring the player back at the same place.
            origin = p;    // original spawn quad
            rotation = rot;

            // Cleared so the next fade-in plays its spawn cue once.
            spawn_sound = false;

            // Clears the weapon choice and upgrade slots 0 through 8 for a fresh start.
            if( reset ){
                weapon_type = 0;
                for( int i = 0; i < 9; i++ ){
                    upgrades[i] = false;
                }
            }            
        }

        // (re)create this player
        public void Respawn( Vector2 p, int p_num ){
            player_num = p_num;
            entity_num = player_num;
            entity_type = EntityType.PLAYER;
            
            // by default, this player will spawn in an invisible state
            alpha = 0.0f;
            // Refreshes palette and texture index for the reset state before the first update.
            UpdateColor();

            size = 15.0f;
            scale.x = scale.y = 0.25f;
            scale2.x = scale2.y = 0.25f;
            direction = -Vector2.up;
            movement = Vector2.zero;
            speed = 0.0f;

            pulse = 0.0f;
            pulse_out = 0.5f;
            
            alive = true;
            super_firing = false;

            // ResetInvuln overwrites this on each update while alpha is below 1, so the real
            // countdown starts only when the fade-in ends.
            inv_timer = 1.0f;
            // The meter starts full and overheat is cleared, so a respawned ship can super fire
            // right away.
            cool_down_meter = 1.0f;
            cooling_down = false;
            // Starts at full charge, which is its resting value.
            bomb_refire = BOMB_REFIRE;
            
            // color indexes are stored in the player
            texture_index = 0;

            flash = 0.0f;
        }

        /// <summary>
        /// Copies the game's names of owned upgrades into the front of upgrade_names in slot order.
        /// With slots 2 and 5 owned, entries 0 and 1 get those names, and later entries keep what
        /// they held.
        /// </summary>
        public void SetUpgradeNames(){
            int j = 0;
            for( int i = 0; i < 9; i++ ){
                if( upgrades[i] ){
                    upgrade_names[j] = game.upgrade_names[i];
                    j++;
                }
            }
        }

        // explode player and remove it from the game
        public void Destroy(){
            // Cleared first; if a life remains, Create below sets it back to true within this same
            // call.
            alive = false;

            // Counts the hit, adds achievement progress and breaks the no-death wave streak by
            // setting it to -1.
            game.player_hit_count++;

            game.achievements.AchieveAdd( (int)Achievement.HOURGLASS );
            game.no_death_wave_streak = -1;

            // explosion
            game.particle_manager[(int)ParticleID.SMALL_STAR].CreateStreakExplosion( position, 150, 5.0f, 9.0f, color, color0, -0.012f, -0.008f, (Vector2.right * 0.15f) + (Vector2.up * 0.6f) );
            game.particle_manager[(int)ParticleID.BIG_STAR].CreateStreakExplosion( position, 150, 3.5f, 4.5f, color, color0, -0.012f, -0.008f, (Vector2.right * 0.20f) + (Vector2.up * 0.55f) );
            game.particle_manager[(int)ParticleID.SOFT_CIRCLE].CreateDotExplosion( position, 200, 0.0f, 3.0f, color, color0, -0.012f, -0.008f );
            game.particle_manager[(int)ParticleID.SOFT_CIRCLE].CreateDotExplosion( position, 120, 3.0f, 3.5f, color, color0, -0.012f, -0.007f );
            // Shockwave at the death point; the last argument is false here, as in the other
            // visual explosions of this class, while a bomb detonation passes true.
            game.CreateExplosion( position, 30.0f, 300.0f, 6.0f, false );
            
            game.audio.PlayCuePos( 26, position );
            
            // Hides the ship, so any respawn fades in again from 0.
            alpha = 0.0f;

            // Sets the screen brightness overload to full.
            game.brightness_overload = 1.0f;

            // A negative challenge means wave play, so the analytics metric records the wave
            // number; otherwise it records the challenge index plus one.
            if( game.challenge < 0 ){
                Playtomic.Log.CustomMetric( game.wave_num.ToString(), "WAVE DEATH" );
            } else {
                Playtomic.Log.CustomMetric( (game.challenge+1).ToString(), "CHALLENGE DEATH" );
            }

            // With lives left, one is spent and the player is rebuilt at origin. With none, alive
            // stays false, which lets PlayerManager.Killed report game over.
            if( game.num_lives > 0 ){
                game.num_lives -= 1;

                // create a new player at center
                int w = weapon_type;
                // weapon_type is saved before Create and restored after it, so the respawned ship
                // keeps its weapon.
                Create( origin, 0.0f, player_num, false );
                weapon_type = w;
                // Shows a text element above center at half the arena height less 22, e.g. "1 LIFE
                // REMAINING" for one life; it expires through a death_timer of 3.
                int id = game.ui_manager[0].CreateUIElement( (RGame.SCREEN_CENTER - (Vector2.up * (game.arena_height * 0.5f - 22.0f) ) ), 8000, UIElementType.JUST_TEXT, (game.num_lives.ToString()) + ( game.num_lives == 1 ? " LIFE" : " LIVES" ) + " REMAINING" );
                game.ui_manager[0].ui_element[id].death_timer = 3.0f;

                // filter
                game.death_filter = Mathf.Min( 1.0f, game.death_filter + 0.6f );

            } else {
                // no more lives, player is done
            }
        }

        // maintains player state
        public void Update(){
            // Accumulates the frame ratio; the particle gate below resets it.
            frame_effect += RGame.FRAMETIME_RATIO;

            // handle spawning
            if( alpha < 1.0f ){
                // keep invulnerability on
                ResetInvuln();

                // Checked before the increment, so the spawn cue waits for the second update after
                // a respawn, when alpha is first above 0.
                if( alpha > 0.0f ){
                    // sound effect for beginning of spawn
                    if( !spawn_sound ){
                        spawn_sound = true;
                        // The shared counter limits the cue: while it stays at 1, other spawns
                        // play no cue.
                        if( game.sound_player_spawn < 1 ){
                            game.sound_player_spawn += 1;
                            game.audio.PlayCuePos( 27, position );
                        }
                    }
                    
                }
                
                // spawn time is 1.5 seconds
                alpha = Mathf.Min( 1.0f, alpha + 0.66667f * RGame.FRAMETIME );

                // temporarily show particles at the end too to compensate for sound
                if( frame_effect > 0.5f ){
                    // Spawn sparks grow with alpha in spread, offset and explosion strength.
                    game.particle_manager[(int)ParticleID.SOFT_CIRCLE].CreateDotExplosionOffset( position, 2, 1.0f, 1.0f + ( 2.0f * alpha ), color, color0, -0.015f, -0.010f, 15.0f * alpha );
                    game.particle_manager[(int)ParticleID.SQUARE_ADDITIVE].CreateDebrisRotating( position, 2, -0.1f, 0.1f, color, color0, 0.4f*alpha, 0.5f*alpha,  0.001f*alpha, 0.003f*alpha,  1.0f,  1.5f, 1.0f );
                    game.CreateExplosion( position, 0.0f, 200.0f + ( 200.0f * alpha), 1.0f * alpha, false );
                }
                // collage from initial arrival
                if( alpha == 1.0f ){
                    // alpha equals 1 exactly only on the update the clamp hits, and later updates
                    // skip this whole block, so the burst happens once per spawn.
                    game.particle_manager[(int)ParticleID.SOFT_CIRCLE].CreateDotExplosionOffset( position, 250, 1.5f, 3.0f, color, color0, -0.015f, -0.010f, 15.0f );
                }
            }
            
            // always update player pulse
            pulse = ( pulse + 0.2f * RGame.FRAMETIME_RATIO ) % (Mathf.PI*2.0f);
            // For example, pulse 0 gives 0.5 and pulse π/2 gives 1.
            pulse_out = 0.5f + Mathf.Sin( pulse ) * 0.5f;
            
            // process input... player can only respond when he's alive and visible
            ProcessInput();
            UpdateColor();                

            // create one chance for particles per frame
            if( frame_effect > 0.5f ){
                // Reset only after the spawn block above has already used the same gate on this
                // update.
                frame_effect = 0.0f;

                // create standard dot explosion behind the player while hes alive
                if( super_firing ){
                    game.particle_manager[(int)ParticleID.SOFT_CIRCLE].CreateDotExplosion( position, 3, 0.5f, 1.0f, color2, color, -0.020f, -0.010f );
                } else {
                    game.particle_manager[(int)ParticleID.SOFT_CIRCLE].CreateDotExplosion( position, 1, 0.0f, 0.5f, color, color0, -0.020f, -0.010f );
                    game.particle_manager[(int)ParticleID.SOFT_CIRCLE].CreateDotRandom( position, 2, 2.0f, 10.0f, color0, color0, -0.020f, -0.010f );
                }
                
                // if the player is still invincible, create particles around the player
                if( inv_timer > 0.0f ){
                    // inv_timer only ticks on gated updates, so it falls by FRAMETIME per burst,
                    // not per update. At a frame ratio of 1 the gate opens on every update.
                    inv_timer = Mathf.Max( 0.0f, inv_timer - RGame.FRAMETIME );
                    game.particle_manager[(int)ParticleID.SQUARE_ADDITIVE].CreateDebrisDirectional( position + movement, Vector2.zero, 0.0f, Random.Range(0.0f, Mathf.PI*2.0f),
                                color, color0, 0.2f, 0.003f, 0.004f, 2.0f, 2.5f, 1.0f );
                    game.CreateExplosion( position, 50.0f, 50, 0.0f, false );
                }
            }

            CollideWithBorders( false );
        }

        /// <summary>
        /// Called on player 1 only. Within 30 units (900 squared), both ships are pushed apart by 1
        /// unit each along the line between them, so the gap grows by 2 per update. When they
        /// nearly coincide, the direction can't be normalized reliably, so a fixed (1,1) push is
        /// used instead.
        /// </summary>
        public void CollideWithPlayer1(){
            Vector2 dif = position - game.player_manager.player[0].position;
            float mag = dif.SqrMagnitude();
            if( mag <= 0.01f ){
                dif = Vector2.one;
                position += dif;
                game.player_manager.player[0].position -= dif;
            } else if( mag < 900.0f ){
                dif.Normalize();
                position += dif;
                game.player_manager.player[0].position -= dif;
            }
        }

        // reset invulnerability counter
        public void ResetInvuln(){
            // 5 in practice, 3 otherwise; it is held at this value throughout the spawn fade-in.
            inv_timer = ( game.practice ? 5.0f : 3.0f );
        }
        // update player appearance (invuln and normal)

        public void UpdateColor(){
            
            // Saved so a texture change can trigger the flash below.
            int old_texture_index = texture_index;

            if( super_firing || cooling_down ){
                // texture_index 1
                texture_index = 1;
            } else {
                // texture_index 0
                texture_index = 0;
            }
            
            // flash stuff
            if( old_texture_index != texture_index ){
                if( texture_index == 1 ){
                    flash = 0.9f;
                } else {
                    // Leaving super fire keeps any larger current flash instead of lowering it.
                    flash = Mathf.Max( 0.6f, flash );
                }
            } else {
                // With no change, the flash fades by FRAMETIME, so 0.9 lasts 0.9 units of
                // accumulated FRAMETIME.
                flash = Mathf.Max( 0, flash - (RGame.FRAMETIME*1.0f) );
            }

            // The invert flag swaps the palettes: player 0 normally gets the C_p set and player 1
            // the C_s set, and inversion gives the reverse.
            if( (!game.invert_player_colors && player_num == 0) || ( game.invert_player_colors && player_num == 1 ) ){
                color0 = game.C_p1;
                color = game.C_p2;
                color2 = game.C_p3;
                color3 = game.C_p4;
            } else {
                color0 = game.C_s1;
                color = game.C_s2;
                color2 = game.C_s3;
                color3 = game.C_s4;
            }
        }

        public void MaybeRemoteDetonateBomb(){
            // DetonateBomb reports whether one of this player's bombs went off. Only then is the
            // charge refilled, the large explosion made and a release required.
            if( game.item_manager.DetonateBomb( player_num ) ){
                bomb_refire = Player.BOMB_REFIRE;
                game.CreateExplosion( position, 210f, 400.0f, 7.0f, true );
                game.achievements.AchieveAdd( (int)Achievement.BOOM_RANGER );

                // wait for a release before detonating again
                need_to_release = true;
            } else {
                // no bombs :( 
            }
        }

        // set player's movement speed
        public void SetMoveSpeed( Vector2 move ){
            // The speed cap depends on state. Super firing uses the super speed times 1.75 with
            // upgrade 5 or 1.15 without it, and cooling down blends that with the idle speed by
            // cool_down_meter. Idle uses the idle speed unless a bomb is charging, and anything
            // else uses the normal speed.
            if( super_firing ){
                max_speed = (max_sf_speed * (upgrades[5]?1.75f:1.15f) );
            } else if( cooling_down ){
                max_speed = game.WeightedAverage( max_sf_speed * (upgrades[5]?1.75f:1.15f), max_nf_speed, cool_down_meter );
            } else if( no_firing && !bomb_charging ){
                max_speed = max_nf_speed;
            } else {
                max_speed = max_normal_speed;
            }
            // Upgrade 8 gives a factor of 1.2 and its absence 0.85, on top of the game multiplier.
            // For example, normal firing without it is 4.0 × 0.85 = 3.4 before the multiplier.
            max_speed *= game.d_player_move * (upgrades[8]?1.20f:0.85f);

            Vector2 temp_speed;
            
            // move has length at most 1, so this is the target velocity; the alpha cube holds the
            // ship nearly still early in the fade-in.
            temp_speed = move * (max_speed * (alpha * alpha * alpha) );
            
            if( super_firing ){
                movement = (movement * sf_quick_out) + (temp_speed * sf_quick_in);
            } else {
                movement = (movement * quick_out) + (temp_speed * quick_in);
            }
        }

        // player controls and geometry should be processed during this function
        public void ProcessInput(){
            // Decides whether MaybeFire is called; the aim stick, the fire button or super fire
            // can set it.
            bool aiming = false;
            
            // default analog controls (overriden by button controls)
            Vector2 move = Vector2.right * (Input.GetAxis(game.input.left_x_axis) * game.input.left_x_dir) + Vector2.up * (Input.GetAxis(game.input.left_y_axis) * game.input.left_y_dir);
            // The fire vector is negated here, and likewise in the fire buttons and mouse branches
            // below, so pressing fire right yields (-1, 0); VectorToAngle receives this
            // convention.
            Vector2 fire = Vector2.right *-(Input.GetAxis(game.input.right_x_axis) * game.input.right_x_dir) - Vector2.up * (Input.GetAxis(game.input.right_y_axis) * game.input.right_y_dir);

            // simple check to see if we should prefer this method (it gets overriden by the check below)
            if( fire.magnitude > 0.2f ){
                game.using_game_pad = true;
            }

            // controller buttons

            if( game.input.count_move_up > 0    ){ move -= Vector2.up; }
            if( game.input.count_move_down > 0  ){ move += Vector2.up; }
            if( game.input.count_move_left > 0  ){ move -= Vector2.right; }
            if( game.input.count_move_right > 0 ){ move += Vector2.right; }
            if( game.input.count_fire_up > 0    ){ fire += Vector2.up;    game.using_game_pad = false; }
            if( game.input.count_fire_down > 0  ){ fire -= Vector2.up;    game.using_game_pad = false; }
            if( game.input.count_fire_left > 0  ){ fire += Vector2.right; game.using_game_pad = false; }
            if( game.input.count_fire_right > 0 ){ fire -= Vector2.right;game.using_game_pad = false; }
            
            // overrides (because of the gamepad)
            
            // aiming pad = fire
            if( fire.magnitude > 0.25f ){
                aiming = true;
                game.aim_show_reticle = false;
            }

            if( !aiming ){
                // The fire button turns aiming on and shows the reticle. Without the button, the
                // reticle flag keeps its last value, so the mouse can still turn the ship through
                // the rotation step below without shooting.
                if( game.input.count_fire > 0 ){
                    aiming = true;
                    game.aim_show_reticle = true;
                }

                // process mouse input into move / countermove vectors
                if( game.aim_relative ){
                    // relative delta movement to center of arena
                    if( game.aim_pos.magnitude > 5.0f && game.aim_show_reticle ){
                        fire.x = -game.aim_pos.x;
                        fire.y = -game.aim_pos.y;

                        fire.Normalize();

                        // the last input the player  made was with the mouse
                        game.using_game_pad = false;
                    }
                } else {
                    // In absolute mode aim_pos is a point, and fire runs from that point to the
                    // ship.
                    if( game.aim_show_reticle ){
                        // position of player to the reticle
                        fire.x = position.x - game.aim_pos.x;
                        fire.y = position.y - game.aim_pos.y;
                     
                        fire.Normalize();
                        game.using_game_pad = false;
                    }
                }
            }


            
            // process super fire
            if( !cooling_down ){
                // Holding the super button also counts as aiming, so the ship shoots along the
                // current fire direction. Super fire cannot start during a cool-down.
                if( game.input.PushingBallistic() ){
                    super_firing = true;
                    
                    aiming = true;
                } else {
                    super_firing = false;
                }
            } else {
                super_firing = false;
            }

            // process bomb input
            if( upgrades[7] && game.sub_state != 2 ){
                if( game.input.PushingBomb() ){
                    // if pushing, begin to charge the bomb detonation meter
                    if( !need_to_release ){
                        // The charge cue plays only on the first held update, while the charge is
                        // still full and a bomb is available.
                        if( bomb_refire >= BOMB_REFIRE && game.item_manager.CurrentPowerups( ItemType.BOMB ) > 0 ){
                            game.audio.PlayCuePos( 5, position );
                        }

                        // Counts down by 1 per frame ratio, floored at 0.
                        bomb_refire = Mathf.Max( 0f, bomb_refire - (1.0f * RGame.FRAMETIME_RATIO ) );

                        if( bomb_refire < BOMB_REFIRE ){
                            game.particle_manager[(int)ParticleID.DEBRIS_COLOR_FRICTION].CreateGradientDebris( position, 1, 0.0f, 0.25f, color0, color, -0.010f, -0.008f, 0.12f, 0.20f, 0.30f, -0.001f, 0.001f, 20.0f + (bomb_refire) );
                        }

                        if( bomb_refire <= 0.0f ){
                            MaybeRemoteDetonateBomb();
                        } else if( game.item_manager.HighlightBomb(bomb_refire) ){
                            // More debris appears as the charge deepens: 1 plus a tenth of the
                            // spent charge, so at bomb_refire 5 that is 1 + 2 = 3 pieces.
                            game.particle_manager[(int)ParticleID.DEBRIS_COLOR_FRICTION].CreateGradientDebris( position, 1 + (int)((BOMB_REFIRE - bomb_refire) / 10.0f), 0.25f, 0.75f, color0, color, -0.010f, -0.008f, 0.12f, 0.20f, 0.30f, -0.001f, 0.001f, 20.0f + (bomb_refire) );
                        }
                    
                        // After a detonation this stays true while the button is held, because
                        // need_to_release skips this block, so firing stays blocked until release.
                        bomb_charging = true;
                    }
                } else {
                    // fast recharge if not charging
                    bomb_refire = Mathf.Min( BOMB_REFIRE, bomb_refire + (2.0f * RGame.FRAMETIME_RATIO ) );
                    bomb_charging = false;
                    
                    need_to_release = false;
                }
            } else {
                bomb_refire = Player.BOMB_REFIRE;
                bomb_charging = false;
            }
            

            // process pause keyboard input
            if( game.sub_state == 2 && game.input.PushedBomb() && !game.new_upgrades ){
                // Toggles the upgrade screen in sub_state 2 unless new upgrades are pending.
                game.upgrade_now = !game.upgrade_now;
            }

            // equalize supefiring and non-superfiring cases
            if( !super_firing ){
                // recharge cooldown meter if not firing

                if( cool_down_meter < 1.0f ){
                    if( cooling_down ){
                        game.particle_manager[(int)ParticleID.DEBRIS_FRICTION].CreateDebrisDirectional( position + movement, Vector2.zero, 0.0f, Random.Range(0.0f, Mathf.PI*2.0f),
                            game.C_gray2, game.C_gray3, 0.125f, 0.003f, 0.004f, 1.5f, 2.5f, 1.0f );
                        game.particle_manager[(int)ParticleID.DEBRIS_FRICTION].CreateDebrisDirectional( position + movement, Vector2.zero, 0.0f, Random.Range(0.0f, Mathf.PI*2.0f),
                            game.C_gray2, game.C_gray3, 0.15f, 0.004f, 0.005f, 1.5f, 2.5f, 1.0f );

                        cool_down_meter = Mathf.Min( 1.0f, cool_down_meter + (RGame.FRAMETIME * (game.practice ? 0.400f : 0.3f) * (upgrades[4]?1.5f:1f) ) );
                    } else if( no_firing ){
                        cool_down_meter = Mathf.Min( 1.0f, cool_down_meter + (RGame.FRAMETIME * (game.practice ? 0.55f : 0.45f) * (upgrades[4]?2.0f:1f) ) );
                    } else {
                        cool_down_meter = Mathf.Min( 1.0f, cool_down_meter + (RGame.FRAMETIME * (game.practice ? 0.45f : 0.35f) * (upgrades[4]?2.0f:1f) ) );
                    }
                }
            } else {
                // Drains by 0.2 per FRAMETIME, 0.15 in practice, halved by upgrade 4, so a full
                // meter lasts 5 units of FRAMETIME without upgrades.
                cool_down_meter = Mathf.Max( 0.0f, cool_down_meter - (RGame.FRAMETIME * (game.practice ? 0.15f : 0.2f) * (upgrades[4]?0.5f:1f) ) );
                
                // overheating for super fire
                if( cool_down_meter <= 0.0f ){
                    cooling_down = true;
                    game.audio.PlayCuePos( 25, position );
                    game.achievements.AchieveAdd( (int)Achievement.BLAZING_ATTACK );
                } else if( cool_down_meter < 0.5f ){
                    // something like 5-6 seconds left
                    cool_warning = cool_warning + (0.5f - cool_down_meter) * RGame.FRAMETIME_RATIO;

                    if( cool_warning > 1.2f ){
                        if( game.sound_player_overheat < 1 ){ // again, limit to 1 per frame of overheat/warning
                            game.audio.PlayCuePos( 24, position );
                            game.sound_player_overheat++;
                        }
                        cool_warning = 0.0f;
                    }
                } else {
                    cool_warning = 0.0f;
                }

                // flash screen if lasting long enough to reach 40% cool_down_meter
                if( cool_down_meter < 0.4f ){
                    game.bg_flash = (0.4f - cool_down_meter) * 2.5f;
                        
                    // brightness that falls off
                    if( cool_down_meter < 0.3f ){
                        game.brightness_overload = (0.3f - cool_down_meter) * 2.0f;
                    }
                }
            }

            // Overheat ends only at a full meter, with a particle burst and a cue on the update
            // the meter refills.
            if( cooling_down && cool_down_meter >= 1.0f ){
                cooling_down = false;

                // lots 'o particles
                for( int i = 0; i < 2; i++ ){
                game.particle_manager[(int)ParticleID.DEBRIS_FRICTION].CreateDebrisDirectional( position + movement, Vector2.zero, 0.0f, Random.Range(0.0f, Mathf.PI*2.0f),
                    game.C_gray2, game.C_gray3, 0.15f, 0.003f, 0.005f, 1.5f, 2.5f, 1.0f );
                game.particle_manager[(int)ParticleID.DEBRIS_FRICTION].CreateDebrisDirectional( position + movement, Vector2.zero, 0.0f, Random.Range(0.0f, Mathf.PI*2.0f),
                    game.C_gray2, game.C_gray3, 0.175f, 0.004f, 0.006f, 1.5f, 2.5f, 1.0f );
                }

                game.particle_manager[(int)ParticleID.SOFT_CIRCLE].CreateDotExplosionOffset( position, 80, 1.0f, 1.1f, color0, color, -0.015f, -0.010f, 15.0f );
                game.particle_manager[(int)ParticleID.SOFT_CIRCLE].CreateDotExplosionOffset( position, 80, 1.0f, 2.5f, color0, color, -0.015f, -0.010f, 16.0f );

                game.audio.PlayCuePos( 22, position );
            }
            

            // Only over-long vectors are shortened, so a partial stick tilt keeps its smaller
            // magnitude while diagonal buttons drop to length 1.
            if( move.sqrMagnitude > 1.0f ){
                move.Normalize();
            }

            // when firing, we are a lot less concerned with move and more concerned with fire
            if( !bomb_charging && !cooling_down && fire.sqrMagnitude > 0.25f ){
                rotation = game.VectorToAngle( fire );

                // fast firing
                if( aiming ){
                    MaybeFire();                    

                    if( super_firing ){
                        // Accumulates super fire time on each aiming update while super firing.
                        game.ballistics_timer += RGame.FRAMETIME;
                    }
                    
                    no_firing = false;
                }
            } else if( !cooling_down ){
                // slow down firing cadence
                if( refire <= 0.0f ){
                    no_firing = true;
                } else {
                    refire -= (1.0f * RGame.FRAMETIME_RATIO);
                }
                
                game.particle_manager[(int)ParticleID.SOFT_CIRCLE].CreateDotExplosion( position, 1, 0.0f, 0.2f, color, color0, -0.015f, -0.012f );
            } else {
                // cool graphic for overheat
                game.particle_manager[(int)ParticleID.SOFT_CIRCLE].CreateDotExplosionOffset( position, 2, 0.5f, 1.0f, game.C_gray1, game.C_gray2, -0.015f, -0.010f, 15.0f );
            }
        
            
            SetMoveSpeed( move );
            // Velocity is applied scaled by the frame ratio, and speed stores its magnitude.
            position.x += movement.x * RGame.FRAMETIME_RATIO;
            position.y += movement.y * RGame.FRAMETIME_RATIO;
            speed = movement.magnitude;

            // process weapon switching
            if( game.input.PushedWeapon() ){
                SwitchWeapon( true );
            } else {
                switch_weapon_fade = Mathf.Max( 0.0f, switch_weapon_fade - RGame.FRAMETIME );
            }
            
            // process song change
            if( game.input.PushedSelectNotMouse() ){
                // Advances the gameplay music and records the next track as one past the audio
                // cycle.
                game.audio.PlayNextGameplayTrack();
                game.music_track_next = ( 1 + game.audio.gameplay_cycle );
            }
            
            if( game.input.PushedPause() ){
                // prevent pausing from inside the menu
                if( game.sub_state == SubState.PLAYING || game.sub_state == 6 ){
                    game.audio.PlayCuePos( Cues.CUE_UI_CONFIRM, position );
                    game.paused = true;
                    game.pause_state = 0;
                    return;
                }
            }
        }        
        
        // chooses to switch to the left or right weapon
        public void SwitchWeapon( bool next ){
            // weapon_type alternates between 0 and 1, and every switch sets the fade, plays the
            // cue and credits the achievement.
            bool switched = false;
            if( next ){
                // this is a mod because it lets the weapons wrap
                weapon_type = ( weapon_type + 1 ) % 2;
            } else {
                weapon_type = ( weapon_type + 1 ) % 2;
            }            
            switched = true;
            
            if( switched ){
                switch_weapon_fade = 1.0f;
                
                // $sound effect for player switching weapons
                game.audio.PlayCuePos( 28, position );

                game.achievements.AchieveAdd( (int)Achievement.WEAPON_SWITCHER );
                
            } else {
                // $sound effect for player trying to switch weapons but failing to due to lack of upgrades
            }
        }
        
        // player is bombed (explode and respawn him)
        public void ApplyDamage(){
            // an explosion only destroys the player once invulnerability has run out
            if( alive ){
                // Damage counts only once invulnerability has run out; Destroy then handles life
                // loss and respawn.
                if( inv_timer <= 0.0f ){
                    Destroy();
                    return;
                }
            } else {
                // we might destroy player by overlapping hitboxes
                return;
            }
        }
        
        // handle player firing
        public void MaybeFire(){
            // Lowered by 1.1 per frame ratio on each aiming update; a shot is spawned once it is 0
            // or below.
            refire -= (1.1f * RGame.FRAMETIME_RATIO);
            
            if( refire <= 0.0f ){
            
                // create a new projectile
                ProjectileType pt;
                Vector2 offset = Vector2.zero;

                // Each case picks a projectile type from one upgrade slot and super fire, spawns
                // shots, plays a cue, then reloads refire with an absolute value, so any overshoot
                // below 0 is dropped.
                switch( weapon_type ){
                    case 0: // vulcan / gatling / spread etc
                        // determine projectile type
                        if( !upgrades[2] ){
                            if( !super_firing ){
                                pt = ProjectileType.PLAYER_VULCAN;
                            } else {
                                pt = ProjectileType.PLAYER_SUPER_VULCAN;
                            }
                        } else {
                            if( !super_firing ){
                                pt = ProjectileType.PLAYER_REFLEX;
                            } else {
                                pt = ProjectileType.PLAYER_SUPER_REFLEX;
                            }
                        }
                        
                        // create 2 left, 2 right
                        // offset the projectiles by 4.0f pixels, on either side of ship's centerline
                        // bullets can be 0.25 to 0.30 radians off from centerline
                        // bullets slant out (left to 90 deg, right to 270 deg)
                        offset = game.AngleToVector( rotation + (Mathf.PI*0.5f) ) * 4.0f;
                        game.projectile_manager.CreatePlayerProjectile( position + offset, rotation + Random.Range(0.25f,0.30f), pt, 0.0f, this );
                        game.projectile_manager.CreatePlayerProjectile( position + offset, rotation + Random.Range(0.0625f,0.125f), pt, 0.0f, this );

                        game.projectile_manager.CreatePlayerProjectile( position - offset, rotation - Random.Range(0.0625f,0.125f), pt, 0.0f, this );
                        game.projectile_manager.CreatePlayerProjectile( position - offset, rotation - Random.Range(0.25f,0.30f), pt, 0.0f, this );
                        
                        if( super_firing ){
                            game.audio.PlayCuePos( 14, position );
                        } else {
                            game.audio.PlayCuePos( 13, position );
                        }
                                
                        // Two-player play reloads more slowly. In single-player normal fire
                        // without upgrade 0, refire becomes 6 + 2 = 8, which at 1.1 per update
                        // fires on every eighth update.
                        if( game.two_player ){
                            refire = ( super_firing ? 6 : 8 );
                        } else {
                            refire = ( super_firing ? 4 : 6 );
                        }
                        
                        if( !upgrades[0] ){
                            if( super_firing ){
                                refire += 1;
                            } else {
                                refire += 2;
                            }
                        }
                        
                        game.shots_fired += 4;
                        break;
                    
                    case 1: // lasers / homing / etc
                        // determine projectile type
                        if( !upgrades[3] ){
                            if( !super_firing ){
                                pt = ProjectileType.PLAYER_LASER;
                            } else {
                                pt = ProjectileType.PLAYER_SUPER_LASER;
                            }
                        } else {
                            if( !super_firing ){
                                pt = ProjectileType.PLAYER_HOMING;
                            } else {
                                pt = ProjectileType.PLAYER_SUPER_HOMING;
                            }
                        }

                        // create 1 left, 1 right
                        offset = game.AngleToVector( rotation + (Mathf.PI*0.5f) ) * 5.0f;
                        game.projectile_manager.CreatePlayerProjectile( position + offset, rotation + Random.Range(0.025f,0.05f), pt, 1.0f, this );
                        game.projectile_manager.CreatePlayerProjectile( position - offset, rotation - Random.Range(0.025f,0.05f), pt, -1.0f, this );

                        if( super_firing ){
                            game.audio.PlayCuePos( 16, position );
                        } else {
                            game.audio.PlayCuePos( 15, position );
                        }
                                
                        if( game.two_player ){
                            refire = ( super_firing ? 3 : 4 );
                        } else {
                            refire = ( super_firing ? 2 : 3 );
                        }

                        // Without upgrade 0, normal lasers get 1 extra step and super lasers
                        // alternate, so single-player super fire reloads 2, 3, 2, 3, averaging
                        // 2.5.
                        if( !upgrades[0] ){
                            // weapon upgrade ...
                            // make normal lazers slower to give the player incentive to weapon cycle
                            if( super_firing ){
                                if( super_alt ){
                                    refire += 1;
                                }
                                super_alt = !super_alt;
                            } else {
                                refire += 1;
                            }
                        }
                        
                        game.shots_fired += 2;
                        break;
                }
            }
        }

        // y / n - is the pause button being pressed?
        public bool Unpause(){
            // Reads the same pause press that ProcessInput checks; PlayerManager.Unpause polls it
            // for each player.
            if( game.input.PushedPause() ){
                return true;
            }
            return false;
        }
    }
}
