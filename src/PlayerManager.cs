/*
 * Keeps a fixed array of MAX_PLAYERS ships, built once in the constructor and reused across
 * levels; num_players limits which entries the update and query loops touch. CreatePlayers places
 * the ships, Update runs each live ship and then separates the two when both are alive, and Killed
 * reports game over once every active ship is dead.
 */
using UnityEngine;

namespace Ralvelia {		
    public class PlayerManager {
        /// <summary>
        /// Array size; num_players must not exceed it, since the loops index up to num_players.
        /// </summary>
        public static int MAX_PLAYERS = 2;

        public Player[] player;

        public RGame game;

        public int num_players = 1;

        public PlayerManager( RGame g ){
            game = g;

            player = new Player[ MAX_PLAYERS ];
            for( int i = 0; i < MAX_PLAYERS; i++ ){
                player[i] = new Player( game );
            }
        }

        /// <summary>
        /// Clears alive on every slot, active or not, without effects or life loss, unlike
        /// ExplodeAll, which goes through Player.Destroy.
        /// </summary>
        public void DestroyAll(){
            for( int i = 0; i < MAX_PLAYERS; i++ ){
                player[i].alive = false;
            }
        }
        public void ExplodeAll(){
            for( int i = 0; i < num_players; i++ ){
                if( player[i].alive ){
                    player[i].Destroy();
                }
            }
        }
        /// <summary>
        /// Gives each live active ship a brief invulnerability window of 0.1.
        /// </summary>
        public void MakeInvulnerable(){
            for( int i = 0; i < num_players; i++ ){
                if( player[i].alive ){
                    player[i].inv_timer = 0.1f;
                }
            }
        }
        /// <summary>
        /// Uses player 0 only, also in two-player games.
        /// </summary>
        public Vector2 GetCenter(){
            return player[0].position;
        }

        // recreate players upon starting a level
        public void CreatePlayers( Vector2 p, float rot, bool reset ){
            // Two ships start 30 units to either side of p; a single ship starts at p.
            if( num_players == 2 ){
                player[0].Create( p - (Vector2.right * 30.0f), rot, 0, reset );
                player[1].Create( p + (Vector2.right * 30.0f), rot, 1, reset );
            } else {
                player[0].Create( p, rot, 0, reset);
            }
        }

        // update all players
        public void Update(){
            for( int i = 0; i < num_players; i++ ){
                if( player[i].alive ){
                    player[i].Update();
                }
            }
            // Separation runs after both ships have moved this update.
            if( num_players == 2 && player[0].alive && player[1].alive ){
                player[1].CollideWithPlayer1();
            }
        }

        // returns true if all players are dead (game over condition)
        public bool Killed(){
            int dead = 0;
            for( int i = 0; i < num_players; i++ ){
                if( !player[i].alive ){
                    dead++;
                }
            }
            // With num_players 0 this returns true, since zero dead matches zero players.
            if( dead == num_players ){
                return true;
            }
            return false;
        }

        // explode all alive players
        public void Destroy(){
            for( int i = 0; i < num_players; i++ ){
                if( player[i].alive ){
                    player[i].Destroy();
                }
            }
        }

        // returns if the player pressed pause
        public bool Unpause(){
            // Returns true as soon as any active player reports the pause press.
            for( int i = 0; i < num_players; i++ ){
                if( player[i].Unpause() ){
                    return true;
                }
            }
            return false;
        }

        public void SetUpgradeNames(){
            for( int i = 0; i < num_players; i++ ){
                player[i].SetUpgradeNames();
            }
        }

    }
}
