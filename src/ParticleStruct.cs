using UnityEngine;

namespace Ralvelia {
    // this is a data container and handles its own internal state

    public struct ParticleStruct {
        public Vector2 position;
        public Vector2 direction;
        public float speed;
        public float friction;
        public float decay;
        public Vector2 growth;
        public float alpha;
        public Color color;
        public Vector2 scale;
        public float rotation;
        public float rot_speed;
        public ParticleType type;
        public bool alive;
        public RGame game;

        /// <summary>
        /// Leaves the particle dead. Speed, alpha, decay and the other motion fields are not reset
        /// here, so Create must run before Update; Create sets every field that Update reads.
        /// </summary>
        public void Initialize( ParticleType pt, RGame g ){
            game = g;
            alive = false;

            type = pt;

            position = Vector2.zero;
            direction = Vector2.zero;
            growth = Vector2.zero;
            scale = Vector2.zero;
        }

        // p = pos, dir = direction, s = speed, d = decay, f = friction, r = rotation, c = color, a = alpha
        // reinitializes particle with a new environment
        public void Create( Vector2 pos, Vector2 dir, float spd, float dcy, float frc, float rot, float rot_spd, Vector2 scl, Vector2 grw, Color clr, float a ){
            if( alive ){
                // alive particles shouldn't be recreated
                alive = true;
            }
            
            position = pos;
            alpha = a;
            color = clr;

            decay = dcy;
            speed = spd;
            friction = frc;
            direction = dir;
            rotation = rot;
            rot_speed = rot_spd;
            scale.x = scl.x;
            scale.y = scl.y;
            growth = grw;
            
            alive = true;
        }

        // empties this particle
        public void Destroy(){
            alive = false;
        }

        // advances current particle state
        public void Update(){
            // decay if it has decay
            if( decay != 0.0f ){
                alpha -= RGame.FRAMETIME * decay;
                if( alpha < 1.0f ){ 
                    // Alpha above 1 leaves color.a untouched, so an alpha above 1 holds the
                    // particle fully visible before it fades. Below 1 the fade is cubic, so alpha
                    // 0.5 gives 1 - 0.5³ = 0.875.
                    color.a = Mathf.Min( 1.0f, 1.0f - (1.0f - alpha) * (1.0f - alpha) * (1.0f - alpha) );
                }
            }

            // decrease its speed
            speed = Mathf.Max( speed - (friction + friction * speed), 0.0f);
            
            // move the particle forward
            position.x += direction.x * speed;
            position.y += direction.y * speed;
            
            // increase scale
            scale.x += growth.x;
            scale.y += growth.y;
            
            // spin
            if( rot_speed != 0 ){
                // C# % keeps the sign of the dividend, so a negative rot_speed leaves rotation in
                // (-2π, 0] rather than wrapping it to positive.
                rotation = ( rotation + rot_speed ) % (Mathf.PI*2.0f);
            }

            // processing complete, is this particle still alive?            
            if( alpha < 0.0f || scale.x < 0.0f || scale.y < 0.0f ){
                Destroy();
                return;
            }
        }
    }

}
