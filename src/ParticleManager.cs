/*
 * Keeps a fixed pool of particles in one array and treats it as a ring: every Create method writes
 * the slot at next_particle and then moves that cursor on by one, wrapping at MAX_PARTICLES, so
 * new particles overwrite the oldest slots whether or not those are still alive. The constructor
 * sizes the pool and picks a texture index from the particle type. Update must run once per frame
 * to move, fade, grow and spin each live particle and to retire those whose alpha or scale goes
 * below zero. DestroyAll kills every slot and rewinds the cursor.
 */
namespace Ralvelia
{
	using UnityEngine;
	
	/// <summary>
	/// One manager holds one particle type; the array, cursor and type are public fields that
	/// callers can read directly.
	/// </summary>
	public class ParticleManager
	{
		//particle variables - maximum particles per type
		public static int[] max_pt = { 4000, 3000, 3000, 1200, 1000, 400 };

		
		/// <summary>
		/// The constructor always replaces this default with the requested size times hi_particles.
		/// </summary>
		public int MAX_PARTICLES = 2000;	//maximum active particles
		/// <summary>
		/// Set to 2 or 1 in the constructor; it multiplies both the pool size and the count of the
		/// explosion methods that scale cnt by it.
		/// </summary>
		public int hi_particles = 1;
		
		//public instance variables
		public int next_particle;
		/// <summary>
		/// Ring cursor: the index of the next slot to write, kept within 0 to MAX_PARTICLES - 1 by
		/// the modulo after each write.
		/// </summary>
		public ParticleStruct[] particle;
		public ParticleType type;	//type of particle
		/// <summary>
		/// Chosen from the particle type in the constructor and not changed anywhere in this class.
		/// </summary>
		public int texture_index;
		public RGame game;
		
		
		//constructor
		public ParticleManager(ParticleType pt, RGame g, int max_p)
		{
			//assign instance variables
			type = pt;
			// When UnityLoadingScreen.particles is set, the pool and the scaled counts are
			// doubled.
			hi_particles = (UnityLoadingScreen.particles) ? 2 : 1;
			// For example, max_p 1500 with the flag set gives 3000 slots; with it clear, 1500.
			MAX_PARTICLES = max_p * hi_particles;
			particle = new ParticleStruct[MAX_PARTICLES];
			game = g;
			
			//initialize all particles
			for(int i = 0; i < MAX_PARTICLES; i++)
			{
				// Each slot is prepared once here, before any Create call writes to it.
				particle[i].Initialize(type, game);
			}
		
			// There is no default case, so a type not listed keeps texture_index at 0. DEBRIS and
			// DEBRIS2 share an index.
			switch(type)
			{
			case ParticleType.DOT:
				texture_index = 0;
				break;
			case ParticleType.STREAK:
				texture_index = 1;
				break;
			case ParticleType.STAR:
				texture_index = 5;
				break;
			case ParticleType.GRADIENT:
				texture_index = 3;
				break;
			case ParticleType.DEBRIS:
				texture_index = 21;
				break;
			case ParticleType.DEBRIS2:
				texture_index = 21;
				break;
			}
		}//end constructor
		
		/// <summary>
		/// Spawns cnt particles at random points inside the box whose corners are pos1 and pos2;
		/// each one moves straight left or straight right.
		/// </summary>
		public void CreateParticlesHorizontalLine(Vector2 pos1, Vector2 pos2,int cnt,float spd_min,float spd_max,float sz_min,float sz_max,float dcy,float grw,Color clr,float a)
		{
			Vector2 pos = Vector2.zero;
			Vector2 dir = Vector2.zero;
			float s;
			for(int i = 0; i < cnt; i++)
			{
				pos.x = Random.Range(pos1.x,pos2.x);
				pos.y = Random.Range(pos1.y,pos2.y);
				// game.RandomBool picks the sign, so about half of the particles go each way.
				dir = (game.RandomBool()) ? Vector2.right : Vector2.right * -1;
				s = Random.Range(spd_min,spd_max);
				// The arguments follow the order position, direction, speed, decay, friction,
				// rotation, rotation speed, scale, growth, colour, alpha. The rotation is the
				// travel angle plus PI. Size shrinks as speed rises: with spd_min 1, spd_max 3,
				// sz_min 0.5 and sz_max 2, a speed of 3 gives 0.5 and a speed of 1 gives
				// (3-1)*2+0.5 = 4.5.
				particle[next_particle].Create(pos,dir,s,dcy,0.008f,game.VectorToAngle(dir)+RGame.PI,0,Vector2.one * ((spd_max - s) * sz_max + sz_min),Vector2.one * grw,clr,a);
				// If cnt is larger than the pool, this wrap makes the loop overwrite particles
				// created earlier in the same call.
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Radial burst in random directions with no decay, so alpha stays at 1. These particles
		/// end only when a negative grw shrinks their scale below zero, or when their slot is
		/// reused.
		/// </summary>
		public void CreateParticles(Vector2 pos,int cnt,float spd_min,float spd_max,float sz_min,float sz_max,float grw,Color clr)
		{
			Vector2 dir;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				spd = Random.Range(spd_min,spd_max);
				particle[next_particle].Create(pos,dir,spd,0,0.005f,game.VectorToAngle(dir)+RGame.PI,0,Vector2.one * ((spd_max - spd) * sz_max + sz_min),Vector2.one * grw,clr,1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}

		
		/// <summary>
		/// Places one still particle (speed 0, no growth) that fades at a random decay rate, with a
		/// random colour between clr1 and clr2 and a random alpha between a1 and a2. The loop runs
		/// only once.
		/// </summary>
		public void CreateShipGhost(Vector2 pos,float rot,Color clr1,Color clr2,Vector2 scl,float a1,float a2,float dcy1,float dcy2)
		{
			for(int i = 0; i < 1; i++)
			{
			particle[next_particle].
			Create(pos,
				Vector2.zero,
				0,
				Random.Range(dcy1,dcy2),
				0,
				rot,
				0,
				scl,
				Vector2.zero,
				Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),
				Random.Range(a1,a2));
			
			next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
			
		}
		
		/// <summary>
		/// Like CreateShipGhost, but the copy grows evenly by grw each frame and starts at a fixed
		/// alpha.
		/// </summary>
		public void CreateShipGrowing(Vector2 pos,float rot,Color clr1,Color clr2,Vector2 scl,float grw,float alpha,float dcy1,float dcy2)
		{
			for(int i = 0; i < 1; i++)
			{
			particle[next_particle].
			Create(pos,
				Vector2.zero,
				0,
				Random.Range(dcy1,dcy2),
				0,
				rot,
				0,
				scl,
				Vector2.one * grw,
				Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),alpha);
			
			next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
			
		}
		
		/// <summary>
		/// Ring of streaks in random directions. Speed and growth are taken from the same
		/// game.rand_blend entry, so when grw2 &gt; grw1 the faster streaks also grow faster.
		/// Reading rand_blend[i%20] needs that table to hold at least 20 entries, and the pattern
		/// repeats every 20 particles.
		/// </summary>
		public void CreateStreakExplosion(Vector2 pos,int cnt,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2,Vector2 scl)
		{
			// cnt is scaled before the loop, so when hi_particles is 2 the burst has twice the
			// particles.
			cnt *= hi_particles;
			Vector2 o = Vector2.zero;
			float spd,ang;
			Vector2 gr = Vector2.zero;
			Vector2 p = Vector2.zero;
			for(int i = 0; i < cnt; i++)
			{
				// The direction is (sin, -cos) of the angle: angle 0 points along -y, and PI/2
				// gives (1, 0).
				ang = Random.Range(0,RGame.TWO_PI);
				o.x = Mathf.Sin(ang);
				o.y = -Mathf.Cos(ang);
				spd = spd_min + game.rand_blend[i%20] * (spd_max-spd_min);
				gr.y = grw1 + game.rand_blend[i%20] * (grw2-grw1);
				// The start point is pushed out along the direction by twice the speed; a speed of
				// 3 starts 6 units from pos.
				p.x = pos.x + o.x*2*spd;
				p.y = pos.y + o.y*2*spd;
				
				particle[next_particle].position.x = p.x;
				particle[next_particle].position.y = p.y;
				particle[next_particle].direction.x = o.x;
				particle[next_particle].direction.y = o.y;
				particle[next_particle].speed = spd;
				particle[next_particle].decay = 0.0f;
				particle[next_particle].friction = 0.01f;
				particle[next_particle].rotation = ang;
				particle[next_particle].rot_speed = 0.0f;
				particle[next_particle].scale.x = scl.x;
				particle[next_particle].scale.y = scl.y;
				// gr.x is never assigned, so horizontal growth stays 0 and only the length (y)
				// grows.
				particle[next_particle].growth.x = gr.x;
				particle[next_particle].growth.y = gr.y;
				// Index (i+5)%20 takes the colour blend from a different table entry than speed
				// and growth.
				particle[next_particle].color = Color.Lerp(clr1,clr2,game.rand_blend[(i+5)%20]);
				particle[next_particle].alpha = 1.0f;
				// The fields are written directly instead of through Create; alive must be set
				// here or Update would skip the slot. Decay is 0, so the streak ends only through
				// a negative growth or when its slot is reused.
				particle[next_particle].alive = true;
				next_particle = (next_particle+1)%MAX_PARTICLES;
			}
			
		}
		
		/// <summary>
		/// Same as CreateStreakExplosion, except that each streak starts a fixed offset out along
		/// its direction rather than twice its speed.
		/// </summary>
		public void CreateStreakExplosionOffset(Vector2 pos,int cnt,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2,Vector2 scl,float offset)
		{
			cnt *= hi_particles;
			Vector2 o = Vector2.zero;
			float spd,ang;
			Vector2 gr = Vector2.zero;
			Vector2 p = Vector2.zero;
			for(int i = 0; i < cnt; i++)
			{
				ang = Random.Range(0,RGame.TWO_PI);
				o.x = Mathf.Sin(ang);
				o.y = -Mathf.Cos(ang);
				spd = spd_min + game.rand_blend[i%20] * (spd_max-spd_min);
				gr.y = grw1 + game.rand_blend[i%20] * (grw2-grw1);
				p.x = pos.x + o.x*offset;
				p.y = pos.y + o.y*offset;
				
				particle[next_particle].position.x = p.x;
				particle[next_particle].position.y = p.y;
				particle[next_particle].direction.x = o.x;
				particle[next_particle].direction.y = o.y;
				particle[next_particle].speed = spd;
				particle[next_particle].decay = 0.0f;
				particle[next_particle].friction = 0.01f;
				particle[next_particle].rotation = ang;
				particle[next_particle].rot_speed = 0.0f;
				particle[next_particle].scale.x = scl.x;
				particle[next_particle].scale.y = scl.y;
				particle[next_particle].growth.x = gr.x;
				particle[next_particle].growth.y = gr.y;
				particle[next_particle].color = Color.Lerp(clr1,clr2,game.rand_blend[(i+5)%20]);
				particle[next_particle].alpha = 1.0f;
				particle[next_particle].alive = true;
				next_particle = (next_particle+1)%MAX_PARTICLES;
			}
			
		}
		
		
		/// <summary>
		/// Each particle starts sz units behind pos, against its direction, so its path runs back
		/// through pos. The start alpha is 0; if dcy is positive, the first Update drives alpha
		/// below zero and kills the particle.
		/// </summary>
		public void CreateStreakWell(Vector2 pos,int cnt,float sz,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2,Vector2 scl,float dcy)
		{
			Vector2 dir;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				spd = Random.Range(spd_min,spd_max);
				particle[next_particle].Create(pos-dir*sz,dir,spd,dcy,0.01f,game.VectorToAngle(dir)+RGame.PI,0,scl,Vector2.up * Random.Range(grw1,grw2),Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),0);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Every streak shares the single heading rot and starts at a random offset within ±x_r and
		/// ±y_r. Width is fixed at sx and the length is random between sy1 and sy2.
		/// </summary>
		public void CreateDirectionalStreaks(Vector2 pos,float x_r,float y_r,int cnt,float rot,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2,float sx,float sy1,float sy2)
		{
			Vector2 dir;
			Vector2 off;
			Vector2 scl;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.AngleToVector(rot);
				off = Vector2.right * Random.Range(-x_r,x_r) + Vector2.up * Random.Range(-y_r,y_r);
				scl = Vector2.right * sx + Vector2.up * Random.Range(sy1,sy2);
				spd = Random.Range(spd_min,spd_max);
				// Friction rises with speed: a speed of 10 gives 0.001*10 + 0.002 = 0.012, so
				// faster streaks also slow harder.
				particle[next_particle].Create(pos+off,dir,spd,0,0.001f*spd + 0.002f,rot,0,scl,Vector2.up * Random.Range(grw1,grw2),Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Sparks move forward or backward along rot from random points in a box around pos. Their
		/// rotation is 0, so they are drawn unrotated.
		/// </summary>
		public void CreateSpreadSparks(Vector2 pos,float rot,float x_r,float y_r,int cnt,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2)
		{
			Vector2 dir;
			Vector2 off;
			Vector2 scl = Vector2.one;
			float spd;
			Vector2 fir = game.AngleToVector(rot);
			Vector2 bak = game.AngleToVector(rot + RGame.PI);
			for(int i = 0; i < cnt; i++)
			{
				spd = Random.Range(spd_min,spd_max);
				// fir and bak are computed once before the loop; each spark only chooses one of
				// the two.
				dir = (game.RandomBool()) ? fir : bak;
				off = Vector2.right * Random.Range(-x_r,x_r) + Vector2.up * Random.Range(-y_r,y_r);
				particle[next_particle].Create(pos+off,dir,spd,0,0.002f*spd + 0.003f,0,0,scl,Vector2.one * Random.Range(grw1,grw2),Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// One-direction variant of CreateSpreadSparks: every spark moves along rot.
		/// </summary>
		public void CreateSpreadSparks1Way(Vector2 pos,float rot,float x_r,float y_r,int cnt,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2)
		{
			Vector2 dir = game.AngleToVector(rot);
			Vector2 off;
			Vector2 scl = Vector2.one;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				spd = Random.Range(spd_min,spd_max);
				off = Vector2.right * Random.Range(-x_r,x_r) + Vector2.up * Random.Range(-y_r,y_r);
				particle[next_particle].Create(pos+off,dir,spd,0,0.002f*spd + 0.003f,0,0,scl,Vector2.one * Random.Range(grw1,grw2),Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Streaks are drawn at angle rot but travel at right angles to it, to one side or the
		/// other, starting from random points in a box.
		/// </summary>
		public void CreateSpreadGradient(Vector2 pos,float x_r,float y_r,int cnt,float rot,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2,float sx,float sy1,float sy2)
		{
			Vector2 dir;
			Vector2 off;
			Vector2 scl;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				spd = Random.Range(spd_min,spd_max);
				// Adding or subtracting PI/2 from rot gives the two perpendicular directions.
				dir = (game.RandomBool()) ? game.AngleToVector(rot + Mathf.PI * 0.5f) : game.AngleToVector(rot - Mathf.PI * 0.5f);
				off = Vector2.right * Random.Range(-x_r,x_r) + Vector2.up * Random.Range(-y_r,y_r);
				scl = Vector2.right * sx + Vector2.up * Random.Range(sy1,sy2);
				particle[next_particle].Create(pos+off,dir,spd,0,0.002f*spd + 0.005f,rot,0,scl,Vector2.up * Random.Range(grw1,grw2),Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		/// <summary>
		/// Like CreateSpreadGradient, but all particles start exactly at pos and travel along rot
		/// or opposite to it.
		/// </summary>
		public void CreateSpreadGradientPoint(Vector2 pos,int cnt,float rot,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2,float sx,float sy1,float sy2)
		{
			Vector2 dir;
			Vector2 scl;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				spd = Random.Range(spd_min,spd_max);
				dir = (game.RandomBool()) ? game.AngleToVector(rot) : game.AngleToVector(rot + RGame.PI);
				scl = Vector2.right * sx + Vector2.up * Random.Range(sy1,sy2);
				particle[next_particle].Create(pos,dir,spd,0,0.002f*spd + 0.005f,rot,0,scl,Vector2.up * Random.Range(grw1,grw2),Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Perpendicular streaks that start dist units out from pos on their own side of the line,
		/// so the two groups move apart.
		/// </summary>
		public void CreateSplitGradient(Vector2 pos,float dist,int cnt,float rot,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2,float sx,float sy1,float sy2)
		{
			Vector2 dir = Vector2.zero;
			Vector2 off;
			Vector2 scl;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				spd = Random.Range(spd_min,spd_max);
				// The side alternates with the parity of i, starting with +PI/2 at i = 0; an odd
				// cnt puts one extra particle on that side.
				dir = (i%2 == 0) ? game.AngleToVector(rot + Mathf.PI * 0.5f) : game.AngleToVector(rot - Mathf.PI * 0.5f);
				off = dir * dist;
				scl = Vector2.right * sx + Vector2.up * Random.Range(sy1,sy2);
				particle[next_particle].Create(pos+off,dir,spd,0,0.002f*spd + 0.005f,rot,0,scl,Vector2.up * Random.Range(grw1,grw2),Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}

		
		/// <summary>
		/// Perpendicular split like CreateSplitGradient, but the side is random, the count is
		/// scaled by hi_particles, and the fields are written directly.
		/// </summary>
		public void CreateDiamondGradient(Vector2 pos,float xy,int cnt,float rot,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2,float sx,float sy1,float sy2)
		{
			cnt *= hi_particles;
			Vector2 dir = Vector2.zero;
			Vector2 off;
			Vector2 scl;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				spd = Random.Range(spd_min,spd_max);
				dir = (game.RandomBool()) ? game.AngleToVector(rot + Mathf.PI * 0.5f) : game.AngleToVector(rot - Mathf.PI * 0.5f);
				off = dir * xy;
				scl = Vector2.right * sx + Vector2.up * Random.Range(sy1,sy2);
				
				particle[next_particle].position.x = pos.x + off.x;
				particle[next_particle].position.y = pos.y + off.y;
				particle[next_particle].direction.x = dir.x;
				particle[next_particle].direction.y = dir.y;
				particle[next_particle].speed = spd;
				particle[next_particle].decay = 0.0f;
				// The same speed-based friction as the other gradient methods: a speed of 5 gives
				// 0.015.
				particle[next_particle].friction = 0.002f*spd + 0.005f;
				particle[next_particle].rotation = rot;
				particle[next_particle].rot_speed = 0.0f;
				particle[next_particle].scale.x = scl.x;
				particle[next_particle].scale.y = scl.y;
				particle[next_particle].growth.x = 0.0f;
				particle[next_particle].growth.y = Random.Range(grw1,grw2);
				particle[next_particle].color = Color.Lerp(clr1,clr2,game.rand_blend[(i+5)%20]);
				particle[next_particle].alpha = 1.0f;
				particle[next_particle].alive = true;
				
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Debris leaves in random directions, starting sz+spd units out from pos. Each piece is
		/// turned a quarter turn from its heading and spins at a random rate.
		/// </summary>
		public void CreateGradientDebris(Vector2 pos,int cnt,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2,float x,float y1,float y2,float rot_spd1,float rot_spd2,float sz)
		{
			Vector2 dir;
			Vector2 scl;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				spd = Random.Range(spd_min,spd_max);
				scl = Vector2.right * x + Vector2.up * Random.Range(y1,y2);
				// Adding the speed to the start distance places faster pieces further out at
				// spawn.
				particle[next_particle].Create(pos+dir*(sz+spd),dir,spd,0,0.005f,game.VectorToAngle(dir) + Mathf.PI * 0.5f,Random.Range(rot_spd1,rot_spd2),scl,Vector2.up * Random.Range(grw1,grw2),Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Same as CreateGradientDebris, except that the starting rotation is random instead of
		/// tied to the heading.
		/// </summary>
		public void CreateGradientDebrisRandom(Vector2 pos,int cnt,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2,float x,float y1,float y2,float rot_spd1,float rot_spd2,float sz)
		{
			Vector2 dir;
			Vector2 scl;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				spd = Random.Range(spd_min,spd_max);
				scl = Vector2.right * x + Vector2.up * Random.Range(y1,y2);
				particle[next_particle].Create(pos+dir*(sz+spd),dir,spd,0,0.005f,Random.Range(0,RGame.TWO_PI),Random.Range(rot_spd1,rot_spd2),scl,Vector2.up * Random.Range(grw1,grw2),Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Dots from a single point, scaled by hi_particles. Each dot grows evenly on both axes by
		/// an amount taken from the same rand_blend entry as its speed.
		/// </summary>
		public void CreateDotExplosion(Vector2 pos,int cnt,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2)
		{
			cnt *= hi_particles;
			Vector2 dir = Vector2.zero;
			float ang,spd;
			Vector2 g = Vector2.zero;
			for(int i = 0; i < cnt; i++)
			{
				ang = Random.Range(0,RGame.TWO_PI);
				dir.x = Mathf.Sin(ang);
				dir.y = -Mathf.Cos(ang);
				spd = spd_min + game.rand_blend[i%20] * (spd_max-spd_min);
				// Both growth axes take one value, so the dots stay round as they grow or shrink.
				g.x = g.y = grw1 + game.rand_blend[i%20] * (grw2-grw1);

				particle[next_particle].position.x = pos.x;
				particle[next_particle].position.y = pos.y;
				particle[next_particle].direction.x = dir.x;
				particle[next_particle].direction.y = dir.y;
				particle[next_particle].speed = spd;
				particle[next_particle].decay = 0.0f;
				particle[next_particle].friction = 0.005f;
				particle[next_particle].rotation = 0.0f;
				particle[next_particle].rot_speed = 0.0f;
				particle[next_particle].scale.x = 1.0f;
				particle[next_particle].scale.y = 1.0f;
				particle[next_particle].growth.x = g.x;
				particle[next_particle].growth.y = g.y;
				particle[next_particle].color = Color.Lerp(clr1,clr2,game.rand_blend[(i+5)%20]);
				particle[next_particle].alpha = 1.0f;
				particle[next_particle].alive = true;
				next_particle = (next_particle+1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// CreateDotExplosion with the friction supplied by the caller instead of 0.005.
		/// </summary>
		public void CreateDotExplosionFriction(Vector2 pos,int cnt,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2,float friction)
		{
			cnt *= hi_particles;
			Vector2 dir = Vector2.zero;
			float ang,spd;
			Vector2 g = Vector2.zero;
			for(int i = 0; i < cnt; i++)
			{
				ang = Random.Range(0,RGame.TWO_PI);
				dir.x = Mathf.Sin(ang);
				dir.y = -Mathf.Cos(ang);
				spd =  spd_min + game.rand_blend[i%20] * (spd_max-spd_min);
				g.x = g.y = grw1 + game.rand_blend[i%20] * (grw2-grw1);

				particle[next_particle].position.x = pos.x;
				particle[next_particle].position.y = pos.y;
				particle[next_particle].direction.x = dir.x;
				particle[next_particle].direction.y = dir.y;
				particle[next_particle].speed = spd;
				particle[next_particle].decay = 0.0f;
				particle[next_particle].friction = friction;
				particle[next_particle].rotation = 0.0f;
				particle[next_particle].rot_speed = 0.0f;
				particle[next_particle].scale.x = 1.0f;
				particle[next_particle].scale.y = 1.0f;
				particle[next_particle].growth.x = g.x;
				particle[next_particle].growth.y = g.y;
				particle[next_particle].color = Color.Lerp(clr1,clr2,game.rand_blend[(i+5)%20]);
				particle[next_particle].alpha = 1.0f;
				particle[next_particle].alive = true;
				next_particle = (next_particle+1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// CreateDotExplosion where each dot starts dist units out along its direction.
		/// </summary>
		public void CreateDotExplosionOffset(Vector2 pos,int cnt,float spd_min,float spd_max,Color clr1,Color clr2,float grw1,float grw2,float dist)
		{
			cnt *= hi_particles;
			Vector2 dir = Vector2.zero;
			float ang,spd;
			Vector2 g = Vector2.zero;
			Vector2 p = Vector2.zero;
			for(int i = 0; i < cnt; i++)
			{
				ang = Random.Range(0,RGame.TWO_PI);
				dir.x = Mathf.Sin(ang);
				dir.y = -Mathf.Cos(ang);
				spd = spd_min + game.rand_blend[i%20] * (spd_max-spd_min);
				g.x = g.y = grw1 + game.rand_blend[i%20] * (grw2-grw1);
				p.x = pos.x + dir.x*dist;
				p.y = pos.y + dir.y*dist;
				particle[next_particle].position.x = p.x;
				particle[next_particle].position.y = p.y;
				particle[next_particle].direction.x = dir.x;
				particle[next_particle].direction.y = dir.y;
				particle[next_particle].speed = spd;
				particle[next_particle].decay = 0.0f;
				particle[next_particle].friction = 0.005f;
				particle[next_particle].rotation = 0.0f;
				particle[next_particle].rot_speed = 0.0f;
				particle[next_particle].scale.x = 1.0f;
				particle[next_particle].scale.y = 1.0f;
				particle[next_particle].growth.x = g.x;
				particle[next_particle].growth.y = g.y;
				particle[next_particle].color = Color.Lerp(clr1,clr2,game.rand_blend[(i+5)%20]);
				particle[next_particle].alpha = 1.0f;
				particle[next_particle].alive = true;
				next_particle = (next_particle+1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Still dots placed at a random distance between dist1 and dist2 from pos. Speed and decay
		/// are 0, so with a growth of 0 or more they stay alive until their slot is reused or
		/// DestroyAll runs.
		/// </summary>
		public void CreateDotRandom(Vector2 pos,
							int cnt,
							float dist1,
							float dist2,
							Color clr1,
							Color clr2,
							float grw1,
							float grw2)
		{
			Vector2 offset;
			for(int i = 0; i < cnt; i++)
			{
				// A random unit vector scaled by the range spreads the dots over a ring around
				// pos.
				offset = game.RandomUnitVector()*Random.Range(dist1,dist2);
				particle[next_particle].Create(pos+offset,
											Vector2.zero,
											0.0f,
											0.0f,
											0.0f,
											0.0f,
											0.0f,
											Vector2.one,
											Vector2.one * Random.Range(grw1,grw2),
											Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),1);
				
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Round sparks in random directions; all start at the same scale and have a random growth.
		/// </summary>
		public void CreateSparkExplosion(Vector2 pos,int cnt,float spd_min,float spd_max,float scl,Color clr1,Color clr2,float grw1,float grw2)
		{
			Vector2 dir;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				spd = Random.Range(spd_min,spd_max);
				particle[next_particle].Create(pos,dir,spd,0,0.005f,0,0,Vector2.one * scl,Vector2.one * Random.Range(grw1,grw2),Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// One flare, still and fading at rate dcy, that grows only along x.
		/// </summary>
		public void CreateFlareExplosion(Vector2 pos,Color clr1,Color clr2,float grw1,float grw2,Vector2 scl,float dcy)
		{
			for(int i = 0; i < 1; i++)
			{
				particle[next_particle].Create(pos,Vector2.zero,0.0f,dcy,0,0,0,scl,Vector2.right * Random.Range(grw1,grw2),Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// One still particle that grows evenly on both axes, with a caller-set alpha and decay.
		/// </summary>
		public void CreateDiamond(Vector2 pos,Color clr1,Color clr2,float grw1,float grw2,Vector2 scl,float dcy,float alpha)
		{
			for(int i = 0; i < 1; i++)
			{
				particle[next_particle].Create(pos,Vector2.zero,0.0f,dcy,0,0,0,scl,Vector2.one * Random.Range(grw1,grw2),Color.Lerp(clr1,clr2,Random.Range(0,1.0f)),alpha);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Burst of fading debris; each piece has a random size and is rotated an eighth of a turn
		/// from its heading.
		/// </summary>
		public void CreateDebrisExplosion(Vector2 pos,int cnt,float spd_min,float spd_max,
			Color clr_1,Color clr_2,float sz_min,float sz_max,float grw1,float grw2,float dcy1,float dcy2,float a)
		{
			Vector2 dir;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				spd = Random.Range(spd_min,spd_max);
				particle[next_particle].Create(pos,dir,spd,Random.Range(dcy1,dcy2),0.008f,game.VectorToAngle(dir) + Mathf.PI * 0.25f,0,Vector2.one * Random.Range(sz_min,sz_max),Vector2.one * Random.Range(grw1,grw2),Color.Lerp(clr_1,clr_2,Random.Range(0,1.0f)),a);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// One debris piece with its direction, speed and rotation supplied by the caller. Decay,
		/// growth and colour are random within the given ranges.
		/// </summary>
		public void CreateDebrisDirectional(Vector2 pos,Vector2 dir,float spd,float rot,Color clr_1,Color clr_2,
								float sz,float grw1,float grw2,float dcy1,float dcy2,float a)
		{
			for(int i = 0; i < 1; i++)
			{
				particle[next_particle].Create(pos,dir,spd,Random.Range(dcy1,dcy2),0.008f,rot,0,Vector2.one * sz,Vector2.one * Random.Range(grw1,grw2),Color.Lerp(clr_1,clr_2,Random.Range(0,1.0f)),a);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Debris that stays in place (speed 0) and spins at a random rate from a random starting
		/// angle. Because the speed is 0, the random direction never moves it.
		/// </summary>
		public void CreateDebrisRotating(Vector2 pos,int cnt,float rot_spd1,float rot_spd2,
			Color clr_1,Color clr_2,float sz_min,float sz_max,float grw1,float grw2,float dcy1,float dcy2,float a)
		{
			Vector2 dir;
			float rot_spd;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				rot_spd = Random.Range(rot_spd1,rot_spd2);
				particle[next_particle].Create(pos,dir,0,Random.Range(dcy1,dcy2),0.008f,Random.Range(0,RGame.TWO_PI),rot_spd,Vector2.one * Random.Range(sz_min,sz_max),Vector2.one * Random.Range(grw1,grw2),Color.Lerp(clr_1,clr_2,Random.Range(0,1.0f)),a);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}

		
		/// <summary>
		/// The speed-to-size rule from the other overloads, applied to a stretch vector so the two
		/// axes can differ; decay and friction come from the caller.
		/// </summary>
		public void CreateParticles(Vector2 pos,
						int cnt,
						float spd_min,
						float spd_max,
						float sz_min,
						float sz_max,
						Vector2 stretch,
						Vector2 grw,
						float dcy,
						float frc,
						Color clr_1,
						Color clr_2)
		{
			Vector2 dir;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				spd = Random.Range(spd_min,spd_max);
				particle[next_particle].Create(pos,dir,spd,dcy,frc,game.VectorToAngle(dir) + RGame.PI,0,stretch * ((spd_max - spd) * sz_max + sz_min),grw,Color.Lerp(clr_1,clr_2,Random.Range(0,1.0f)),1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Same radial burst, but with a fixed friction of 0.018, a chosen decay, and a colour
		/// blended between two values.
		/// </summary>
		public void CreateParticles(Vector2 pos,
						int cnt,
						float spd_min,
						float spd_max,
						float sz_min,
						float sz_max,
						float dcy,
						float grw,
						Color clr_1,
						Color clr_2)
		{
			Vector2 dir;
			float spd;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				spd = Random.Range(spd_min,spd_max);
				particle[next_particle].Create(pos,dir,spd,dcy,0.018f,game.VectorToAngle(dir) + RGame.PI,0,Vector2.one * ((spd_max - spd) * sz_max + sz_min),Vector2.one * grw,Color.Lerp(clr_1,clr_2,Random.Range(0,1.0f)),1);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Still particles at pos with random size, growth, decay, colour and alpha, each drawn
		/// from its own range.
		/// </summary>
		public void CreateParticles(Vector2 pos,int cnt,float sz_min,float sz_max,float gw_min,float gw_max,float dcy_min,float dcy_max,Color clr_1,Color clr_2,float a_min,float a_max)
		{
			for(int i = 0; i < cnt; i++){
				particle[next_particle].Create(pos,Vector2.zero,0,Random.Range(dcy_min,dcy_max),0,0,0,Vector2.one * Random.Range(sz_min,sz_max),Vector2.one *Random.Range(gw_min,gw_max),Color.Lerp(clr_1,clr_2,Random.Range(0,1.0f)),Random.Range(a_min,a_max));
			next_particle = (next_particle + 1)%MAX_PARTICLES;}
		}
		
		/// <summary>
		/// Writes cnt identical particles; every value is passed to Create unchanged.
		/// </summary>
		public void CreateParticles(Vector2 pos,int cnt,Vector2 dir,float spd,float dcy,float frc,float rot,float rot_spd,Vector2 scl,Vector2 grw,Color clr,float a)
		{
			for(int i = 0; i < cnt; i++)
			{
				particle[next_particle].Create(pos,dir,spd,dcy,frc,rot,rot_spd,scl,grw,clr,a);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Like the overload above, but each particle gets its own random blend between clr_1 and
		/// clr_2.
		/// </summary>
		public void CreateParticles(Vector2 pos,int cnt,Vector2 dir,float spd,float dcy,float frc,float rot,float rot_spd,Vector2 scl,Vector2 grw,Color clr_1,Color clr_2,float a)
		{
			for(int i = 0; i < cnt; i++)
			{
				particle[next_particle].Create(pos,dir,spd,dcy,frc,rot,rot_spd,scl,grw,Color.Lerp(clr_1,clr_2,Random.Range(0,1.0f)),a);
				next_particle = (next_particle + 1)%MAX_PARTICLES;
			}
		}
		
		/// <summary>
		/// Advances every live slot by one frame. It walks the whole array, so its cost grows with
		/// the pool size rather than with the number of live particles.
		/// </summary>
		public void Update()
		{
			for(int i = 0; i < MAX_PARTICLES; i++)
			{
				if(particle[i].alive)
				{
					//alpha
					if(particle[i].decay != 0.0f)
					{
						// Alpha falls by decay times RGame.FRAMETIME, while motion, growth and
						// spin below use RGame.FRAMETIME_RATIO.
						particle[i].alpha -= RGame.FRAMETIME*particle[i].decay;
						if(particle[i].alpha < 1.0f)
						{
							// The visible alpha is 1 - (1 - alpha)^3, which keeps the fade slow at
							// first: an alpha of 0.5 shows as 1 - 0.125 = 0.875. Only decaying
							// particles reach this line.
							particle[i].color.a = Mathf.Min(1.0f, 1.0f - ((1.0f-particle[i].alpha)*(1.0f-particle[i].alpha)*(1.0f-particle[i].alpha)));
						}
					}
					
					//speed + position
					if(particle[i].speed <= 0)
					{
						// A speed that has reached zero or gone below it is clamped here, on the
						// following update.
						particle[i].speed = 0f;
					}
					else{
						// The loss is friction times (1 + speed), so faster particles slow more:
						// friction 0.005 at speed 2 removes 0.015 per unit of frame ratio, leaving
						// 1.985.
						particle[i].speed -= (particle[i].friction + (particle[i].friction * particle[i].speed))*RGame.FRAMETIME_RATIO;
					}
		
					// The particle moves along its stored direction, which is not normalised here;
					// its length scales the step.
					particle[i].position.x += particle[i].direction.x*particle[i].speed*RGame.FRAMETIME_RATIO;
					particle[i].position.y += particle[i].direction.y*particle[i].speed*RGame.FRAMETIME_RATIO;
		
					//scale
					particle[i].scale.x += particle[i].growth.x*RGame.FRAMETIME_RATIO;
					particle[i].scale.y += particle[i].growth.y*RGame.FRAMETIME_RATIO;
					
					//rotation
					if(particle[i].rot_speed != 0)
					{
						// C# % keeps the sign of the left side, so a negative spin produces
						// rotations between -TWO_PI and 0.
						particle[i].rotation = (particle[i].rotation + particle[i].rot_speed*RGame.FRAMETIME_RATIO)%RGame.TWO_PI;
					
					}
		
					//destroy if necessary
					if(particle[i].alpha < 0 || particle[i].scale.x < 0 || particle[i].scale.y < 0)
					{
						// A particle dies when its alpha drops below zero or either scale axis
						// turns negative. The slot keeps its old values until a Create call writes
						// it again.
						particle[i].alive = false;
					}
				}
			}
		}//end update()

		
		//destroys all active particles
		public void DestroyAll()
		{
			// Only the alive flags are cleared; the other fields stay until each slot is
			// rewritten.
			for(int i = 0; i < MAX_PARTICLES; i++)
			{
				particle[i].alive = false;
			}
			// Rewinding the cursor makes the next spawn start at slot 0.
			next_particle = 0;
		}//end destroyAll
        
	}// end Class Particle Manager
}//end namespace
