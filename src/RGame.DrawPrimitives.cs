/*
 * Writes textured, tinted quads into vertex, UV and colour arrays taken from a render layer:
 * glyphs of a bitmap font from the texture atlas, plus atlas sprites and plain quads, with or
 * without rotation. StartDrawing takes the layer's arrays and capacity and resets quadIndex. Each
 * Draw call then fills the four vertices starting at quadIndex * 4 and advances quadIndex, and
 * EndDrawing passes the final count back to the layer. InitTextUVs must run before any DrawString
 * call, because those calls read the per-character tables it builds. Callers pass y growing
 * downward, and every draw negates it when it writes vertices.
 */
using UnityEngine;
using Ralvelia;

namespace Ralvelia
{
	public partial class RGame
	{
		/// <summary>
		/// Builds five lookup tables indexed by character code from char_infos and the atlas size.
		/// Text left/right UVs locate each glyph in the atlas. Width/height, offset and advance are
		/// in units of char_base, so the string drawers only multiply them by scale. The tables are
		/// replaced each call, so any string drawn before this runs has nothing to read.
		/// </summary>
		public void InitTextUVs ()
		{
			text_left_top = new Vector2[NUM_TEXT_CHARS];
			text_right_bottom = new Vector2[NUM_TEXT_CHARS];
			text_width_height = new Vector2[NUM_TEXT_CHARS];	
			text_offset = new Vector2[NUM_TEXT_CHARS];
			text_advance = new float [NUM_TEXT_CHARS];
			
			// Entry 46 of atlas_coordinates gives the pixel origin of the font block inside the
			// atlas; every glyph's x/y from char_infos is relative to it.
			int cx = atlas_coordinates[46].left;
			int cy = atlas_coordinates[46].top;
			char c = ' ';
			
			// Slot i holds the glyph for the character whose code is i. The string drawers index
			// these arrays directly by character code, so every character they draw must have a
			// code below NUM_TEXT_CHARS.
			for (int i = 0; i < NUM_TEXT_CHARS; i++) {
				text_left_top [i].x = (float)(cx + char_infos [i].x) / (float)atlas_width;			
				// Pixel rows count down from the top of the image while texture v counts up, hence
				// 1 minus the ratio: for example cy + y = 512 in a 1024-high atlas gives v = 0.5.
				// The glyph's top edge therefore gets the larger v, and right_bottom.y ends up
				// below left_top.y.
				text_left_top [i].y = 1 - (float)(cy + char_infos [i].y) / (float)atlas_height;			
				text_right_bottom [i].x = (float)(cx + char_infos [i].x + char_infos [i].width) / (float)atlas_width;			
				text_right_bottom [i].y = 1 - (float)(cy + char_infos [i].y + char_infos [i].height) / (float)atlas_height;
				// Dividing by char_base turns pixel sizes into font-relative units. For example, a
				// glyph 16 pixels wide with char_base 32 stores 0.5, which DrawString later
				// multiplies by scale * 2.
				text_width_height [i].x = (float)char_infos [i].width / (float)char_base;			
				text_width_height [i].y = (float)char_infos [i].height / (float)char_base;
				text_offset [i].x = (float)char_infos [i].xoffset / (float)char_base;			
				text_offset [i].y = (float)char_infos [i].yoffset / (float)char_base;
				text_advance [i] = (float)char_infos [i].xadvance / (float)char_base;		
				
				// Hand-tuned vertical nudges on top of the font metrics. The offset is added to
				// the caller's y before negation, so +0.225 moves the descender letters g, j, p, q
				// and y down on screen, and -0.325 lifts '-'.
				c = (char)i;
				switch (c) {
				case 'g':
				case 'j':
				case 'p':
				case 'q':
				case 'y':
					text_offset[i].y += 0.225f;
					break;
				case '-':
					text_offset[i].y -= 0.325f;
					break;
				default:
					break;
				}
				
				// 'j' also gets extra horizontal advance, widening the gap to the next character
				// by 0.08 * scale * 2 units.
				if (c == 'j')
					text_advance [i] += 0.08f;			
			}
		}		
			
		/// <summary>
		/// Darkens and pushes back every quad written since StartDrawing. The r, g and b of each
		/// vertex are multiplied by fade, alpha is left alone, and z grows by 150 * (1 - fade). For
		/// example, fade 0.4 scales colours to 40% and adds 90 to z. The changes build on each
		/// other, so calling it twice with 0.5 leaves colours at 25% and adds 150 in total.
		/// </summary>
		public void FadeQuads (float fade)
		{
			// The start_index field is reused here as the count of written vertices, four per
			// quad, so only the vertices already filled are touched.
			this.start_index = this.quadIndex * 4;
			for (int i = 0; i < this.start_index; i++) {				
				this.colors [i].r *= fade;
				this.colors [i].g *= fade;
				this.colors [i].b *= fade;
				// With fade 1 z is unchanged, and with fade 0 z moves the full 150 units.
				this.vertices [i].z += 150.0f * (1.0f - fade);	
			}		
		}
			
		/// <summary>
		/// Must be called before any Draw method in a frame. It takes the layer's capacity and
		/// arrays and restarts at quad 0, so the next quads overwrite whatever the arrays held.
		/// </summary>
		public void StartDrawing (UnityRenderLayer url)
		{
			// Capacity is counted in quads. The arrays need at least four entries per quad, since
			// quad n uses vertices 4n to 4n+3.
			this.numTotalQuads = url.MXnumQuads;
			this.quadIndex = 0;
			this.vertices = url.MXvertices;
			this.UVs = url.MXUVs;
			this.colors = url.MXcolors;		
		}
		
		/// <summary>
		/// Only the number of quads written is handed back. The layer decides what to do with the
		/// arrays from there.
		/// </summary>
		public void EndDrawing (UnityRenderLayer url)
		{
			url.EndDrawing (this.quadIndex);		
		}		

		/// <summary>
		/// Lays out s left to right starting at position.x, with one textured quad per non-space
		/// character. Each character's quad is placed from the tables built by InitTextUVs, and the
		/// pen then moves right by the character's advance.
		/// </summary>
		public void DrawStringAlignLeft (string s, Vector2 position, float scale, Color c)
		{	
			// Color is a struct, so this scales r, g and b (not alpha) by RGame.CONVERT on the
			// local copy only; the caller's colour is unchanged.
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;
		
			int ch = 0;
			// Shifts the whole line up on screen by STRING_OFFSET * scale before any glyph is
			// placed.
			position.y -= STRING_OFFSET * scale;
			for (int i = 0; i < s.Length; i++) {
				// The cast to byte keeps only the low eight bits of the character code. The right-
				// and centre-aligned versions index with the full code instead.
				ch = (byte)s [i];
			
				// Spaces produce no quad but still advance the pen below. Once numTotalQuads quads
				// exist, the remaining characters only advance and no longer write anything.
				if (s [i] != ' ' && this.quadIndex < this.numTotalQuads) {
					int start_index = this.quadIndex * 4;
					
					// Glyph width is doubled while the x offset is not. For example, at scale 10
					// with offset 0.1 and width 0.5, the quad spans from position.x + 1 to
					// position.x + 11.
					vertices [start_index].x = position.x + text_offset [ch].x * scale;			
					vertices [start_index + 1].x = position.x + text_offset [ch].x * scale;			
					vertices [start_index + 2].x = position.x + text_offset [ch].x * scale + text_width_height [ch].x * scale * 2;			
					vertices [start_index + 3].x = position.x + text_offset [ch].x * scale + text_width_height [ch].x * scale * 2;
					
					// The glyph is centred vertically on the negated, offset y. Its half-height is
					// height * scale, so its total height is 2 * height * scale, matching the
					// doubled width.
					vertices [start_index].y = -(position.y + text_offset [ch].y * scale) - (text_width_height [ch].y * scale);			
					vertices [start_index + 1].y = -(position.y + text_offset [ch].y * scale) + (text_width_height [ch].y * scale);			
					vertices [start_index + 2].y = -(position.y + text_offset [ch].y * scale) + (text_width_height [ch].y * scale);			
					vertices [start_index + 3].y = -(position.y + text_offset [ch].y * scale) - (text_width_height [ch].y * scale);
					
					vertices [start_index].z = 
						vertices [start_index + 1].z = 
						vertices [start_index + 2].z = 
						vertices [start_index + 3].z = this.z_offset;
				
					colors [start_index] = 
						colors [start_index + 1] = 
						colors [start_index + 2] = 
						colors [start_index + 3] = c;
			
					// Vertices 0 and 1 form the left edge and vertices 2 and 3 the right edge.
					// Vertices 1 and 2 are the top, so they get left_top's v, while 0 and 3 get
					// right_bottom's v, keeping the glyph upright.
					UVs [start_index].x = text_left_top [ch].x; 
					UVs [start_index + 1].x = text_left_top [ch].x;
					UVs [start_index + 2].x = text_right_bottom [ch].x;
					UVs [start_index + 3].x = text_right_bottom [ch].x;
					
					UVs [start_index + 2].y = text_left_top [ch].y;
					UVs [start_index + 3].y = text_right_bottom [ch].y;
					
					UVs [start_index].y = text_right_bottom [ch].y;
					UVs [start_index + 1].y = text_left_top [ch].y;
					
					this.quadIndex++;
				}
				// Advance is doubled like the width. For example, advance 0.5 at scale 10 moves
				// the pen 10 units.
				position.x += text_advance [ch] * scale * 2;
			}
		}
		
		/// <summary>
		/// Same glyph placement as DrawStringAlignLeft, but the string ends at position.x instead
		/// of starting there.
		/// </summary>
		public void DrawStringAlignRight (string s, Vector2 position, float scale, Color c)
		{	
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;
			
			int ch = 0;
			position.y -= STRING_OFFSET * scale;
			// First pass: moves the pen left by the full doubled advance of every character,
			// spaces included, so the second pass finishes back at the original position.x.
			for (int i = 0; i < s.Length; i++) {				
				// Here the full character code is used as the index, not just its low byte.
				ch = (int)s [i];
				position.x -= text_advance [ch] * scale * 2;
			}
			
			for (int i = 0; i < s.Length; i++) {
				ch = (int)s [i];
			
				if (s [i] != ' ' && this.quadIndex < this.numTotalQuads) {
					int start_index = this.quadIndex * 4;
					
					vertices [start_index].x = position.x + text_offset [ch].x * scale;			
					vertices [start_index + 1].x = position.x + text_offset [ch].x * scale;			
					vertices [start_index + 2].x = position.x + text_offset [ch].x * scale + text_width_height [ch].x * scale * 2;			
					vertices [start_index + 3].x = position.x + text_offset [ch].x * scale + text_width_height [ch].x * scale * 2;
					
					vertices [start_index].y = -(position.y + text_offset [ch].y * scale) - (text_width_height [ch].y * scale);			
					vertices [start_index + 1].y = -(position.y + text_offset [ch].y * scale) + (text_width_height [ch].y * scale);			
					vertices [start_index + 2].y = -(position.y + text_offset [ch].y * scale) + (text_width_height [ch].y * scale);			
					vertices [start_index + 3].y = -(position.y + text_offset [ch].y * scale) - (text_width_height [ch].y * scale);
					
					vertices [start_index].z = 
						vertices [start_index + 1].z = 
						vertices [start_index + 2].z = 
						vertices [start_index + 3].z = this.z_offset;
				
					colors [start_index] = 
						colors [start_index + 1] = 
						colors [start_index + 2] = 
						colors [start_index + 3] = c;
			
					UVs [start_index].x = text_left_top [ch].x; 
					UVs [start_index + 1].x = text_left_top [ch].x;
					UVs [start_index + 2].x = text_right_bottom [ch].x;
					UVs [start_index + 3].x = text_right_bottom [ch].x;
					
					UVs [start_index + 2].y = text_left_top [ch].y;
					UVs [start_index + 3].y = text_right_bottom [ch].y;
					
					UVs [start_index].y = text_right_bottom [ch].y;
					UVs [start_index + 1].y = text_left_top [ch].y;
					
					this.quadIndex++;
				}
				position.x += text_advance [ch] * scale * 2;
			}
			
		}
		
		/// <summary>
		/// Same glyph placement as DrawStringAlignLeft, but the string is centred on position.x.
		/// </summary>
		public void DrawStringAlignCenter (string s, Vector2 position, float scale, Color c)
		{	
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;
			
			int ch = 0;
			position.y -= STRING_OFFSET * scale;
			// This pass subtracts advance * scale without the factor 2, which is half of the width
			// the second pass will cover. For example, advances 0.5 and 0.6 at scale 10 give a
			// total width of 22, and the pen starts 11 units left of position.x.
			for (int i = 0; i < s.Length; i++) {				
				ch = (int)s [i];
				position.x -= text_advance [ch] * scale;
			}
			
			// Second pass is the same per-glyph layout as the left-aligned version, starting from
			// the shifted pen.
			for (int i = 0; i < s.Length; i++) {
				ch = (int)s [i];
			
				if (s [i] != ' ' && this.quadIndex < this.numTotalQuads) {
					int start_index = this.quadIndex * 4;
					
					vertices [start_index].x = position.x + text_offset [ch].x * scale;			
					vertices [start_index + 1].x = position.x + text_offset [ch].x * scale;			
					vertices [start_index + 2].x = position.x + text_offset [ch].x * scale + text_width_height [ch].x * scale * 2;			
					vertices [start_index + 3].x = position.x + text_offset [ch].x * scale + text_width_height [ch].x * scale * 2;
					
					vertices [start_index].y = -(position.y + text_offset [ch].y * scale) - (text_width_height [ch].y * scale);			
					vertices [start_index + 1].y = -(position.y + text_offset [ch].y * scale) + (text_width_height [ch].y * scale);			
					vertices [start_index + 2].y = -(position.y + text_offset [ch].y * scale) + (text_width_height [ch].y * scale);			
					vertices [start_index + 3].y = -(position.y + text_offset [ch].y * scale) - (text_width_height [ch].y * scale);
					
					vertices [start_index].z = 
						vertices [start_index + 1].z = 
						vertices [start_index + 2].z = 
						vertices [start_index + 3].z = this.z_offset;
				
					colors [start_index] = 
						colors [start_index + 1] = 
						colors [start_index + 2] = 
						colors [start_index + 3] = c;
			
					UVs [start_index].x = text_left_top [ch].x; 
					UVs [start_index + 1].x = text_left_top [ch].x;
					UVs [start_index + 2].x = text_right_bottom [ch].x;
					UVs [start_index + 3].x = text_right_bottom [ch].x;
					
					UVs [start_index + 2].y = text_left_top [ch].y;
					UVs [start_index + 3].y = text_right_bottom [ch].y;
					
					UVs [start_index].y = text_right_bottom [ch].y;
					UVs [start_index + 1].y = text_left_top [ch].y;
					
					this.quadIndex++;
				}
				position.x += text_advance [ch] * scale * 2;
			}
			
		}
			
		/**************************/
		/** DRAW SPRITE           */
		/**************************/		
		public void DrawSpriteRotated (Vector2 position, Vector2 scale, float rotation, Color c, int tex_index)
		{	
			// DrawSpriteRotated centres a sprite quad on position and rotates it by rotation
			// radians about that point. rotation 0 produces exactly the corners of DrawSprite.
			// Colour r, g and b are scaled by CONVERT on the local copy.
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;
			
			// Scale is a multiplier of the sprite's size entry in atlas_sprite_size, and the
			// products are half-extents. For example, scale (1, 1) on a size of (16, 8) gives a 32
			// by 16 quad.
			scale.x *= atlas_sprite_size [tex_index].x;
			scale.y *= atlas_sprite_size [tex_index].y;
			
			// Quads past capacity are not written and quadIndex stays unchanged.
			if (this.quadIndex < this.numTotalQuads) {
				float sin = Mathf.Sin (rotation);
				float cos = Mathf.Cos (rotation);
				
				int start_index = this.quadIndex * 4;
					
				// Each corner is the standard rotation of (±half-width, ±half-height) applied in
				// the caller's y-down space and then y-negated. At rotation π/2, vertex 0 lands at
				// (position.x - scale.y, -position.y + scale.x).
				this.vertices [start_index].x = position.x - cos * scale.x - sin * scale.y;
				this.vertices [start_index + 1].x = position.x - cos * scale.x + sin * scale.y;
				this.vertices [start_index + 2].x = position.x + cos * scale.x + sin * scale.y;
				this.vertices [start_index + 3].x = position.x + cos * scale.x - sin * scale.y;
				
				this.vertices [start_index].y = -position.y - cos * scale.y + sin * scale.x;
				this.vertices [start_index + 1].y = -position.y + cos * scale.y + sin * scale.x;
				this.vertices [start_index + 2].y = -position.y + cos * scale.y - sin * scale.x;
				this.vertices [start_index + 3].y = -position.y - cos * scale.y - sin * scale.x;
				
				this.vertices [start_index].z =
						this.vertices [start_index + 1].z = 
						this.vertices [start_index + 2].z = 
						this.vertices [start_index + 3].z = this.z_offset; 			
		
				this.colors [start_index] = 
						this.colors [start_index + 1] = 
						this.colors [start_index + 2] = 
						this.colors [start_index + 3] = c;
				
				// UVs cover the whole atlas cell of tex_index, laid out upright as in the text
				// quads: vertices 1 and 2 take the top v, and 0 and 3 the bottom.
				UVs [start_index].x = atlas_left_top [tex_index].x;
				UVs [start_index + 1].x = atlas_left_top [tex_index].x;
				UVs [start_index + 2].x = atlas_right_bottom [tex_index].x;
				UVs [start_index + 3].x = atlas_right_bottom [tex_index].x;
				
				UVs [start_index + 2].y = atlas_left_top [tex_index].y;
				UVs [start_index + 3].y = atlas_right_bottom [tex_index].y;			
				
				UVs [start_index].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 1].y = atlas_left_top [tex_index].y;
				
				this.quadIndex++;
			}
		}
		
		/// <summary>
		/// Unlike DrawSpriteRotated, position here is the corner at vertex 0 and also the pivot of
		/// the rotation. Full extents are 2 * scale * sprite size, so at rotation 0 the quad grows
		/// right and upward on screen from position.
		/// </summary>
		public void DrawSpriteCornerRotated (Vector2 position, Vector2 scale, float rotation, Color c, int tex_index)
		{	
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;
			
			scale.x *= atlas_sprite_size [tex_index].x;
			scale.y *= atlas_sprite_size [tex_index].y;
			
			if (quadIndex < this.numTotalQuads) {
				float sin = Mathf.Sin (rotation);
				float cos = Mathf.Cos (rotation);
				
				int start_index = this.quadIndex * 4;
					
				// Vertex 0 is fixed at position whatever the rotation. Each other corner adds the
				// rotated width and/or height vector: vertex 3 uses width only, vertex 1 height
				// only, and vertex 2 both.
				this.vertices [start_index].x = position.x;
				this.vertices [start_index + 1].x = position.x + sin * scale.y * 2;
				this.vertices [start_index + 2].x = position.x + cos * scale.x * 2 + sin * scale.y * 2;
				this.vertices [start_index + 3].x = position.x + cos * scale.x * 2;
				
				this.vertices [start_index].y = -position.y;
				this.vertices [start_index + 1].y = -position.y + cos * scale.y * 2;
				this.vertices [start_index + 2].y = -position.y + cos * scale.y * 2 - sin * scale.x * 2;
				this.vertices [start_index + 3].y = -position.y - sin * scale.x * 2;
				
				this.vertices [start_index].z =
						this.vertices [start_index + 1].z = 
						this.vertices [start_index + 2].z = 
						this.vertices [start_index + 3].z = this.z_offset; 			
		
				this.colors [start_index] = 
						this.colors [start_index + 1] = 
						this.colors [start_index + 2] = 
						this.colors [start_index + 3] = c;
				
				UVs [start_index].x = atlas_left_top [tex_index].x;
				UVs [start_index + 1].x = atlas_left_top [tex_index].x;
				UVs [start_index + 2].x = atlas_right_bottom [tex_index].x;
				UVs [start_index + 3].x = atlas_right_bottom [tex_index].x;
				
				UVs [start_index + 2].y = atlas_left_top [tex_index].y;
				UVs [start_index + 3].y = atlas_right_bottom [tex_index].y;			
				
				UVs [start_index].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 1].y = atlas_left_top [tex_index].y;
				
				this.quadIndex++;
			}
		}
		
		/// <summary>
		/// DrawSprite draws an axis-aligned sprite centred on position. Its half-extents are scale
		/// times the sprite's atlas size, and its UVs cover the full atlas cell.
		/// </summary>
		public void DrawSprite (Vector2 position, Vector2 scale, Color c, int tex_index)
		{	
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;		
			
			// For example, scale (0.5, 0.5) on a sprite of size (20, 10) gives half-extents (10,
			// 5), which is a 20 by 10 quad.
			scale.x *= atlas_sprite_size [tex_index].x;
			scale.y *= atlas_sprite_size [tex_index].y;
			
			if (quadIndex < this.numTotalQuads) {
				
				int start_index = this.quadIndex * 4;				
				
				// Vertex order is bottom-left, top-left, top-right, bottom-right in the y-up
				// output space. The UV assignments below rely on that order.
				this.vertices [start_index].x = position.x - scale.x;			
				this.vertices [start_index + 1].x = position.x - scale.x;			
				this.vertices [start_index + 2].x = position.x + scale.x;			
				this.vertices [start_index + 3].x = position.x + scale.x;
					
				this.vertices [start_index].y = -position.y - scale.y;
				this.vertices [start_index + 1].y = -position.y + scale.y;
				this.vertices [start_index + 2].y = -position.y + scale.y;
				this.vertices [start_index + 3].y = -position.y - scale.y;
					
				this.vertices [start_index].z = 
					this.vertices [start_index + 1].z = 
					this.vertices [start_index + 2].z = 
					this.vertices [start_index + 3].z = this.z_offset;
					
				this.colors [start_index] = 
					this.colors [start_index + 1] = 
					this.colors [start_index + 2] = 
					this.colors [start_index + 3] = c;
					
				UVs [start_index].x = atlas_left_top [tex_index].x;
				UVs [start_index + 1].x = atlas_left_top [tex_index].x;
				UVs [start_index + 2].x = atlas_right_bottom [tex_index].x;
				UVs [start_index + 3].x = atlas_right_bottom [tex_index].x;
				
				UVs [start_index + 2].y = atlas_left_top [tex_index].y;
				UVs [start_index + 3].y = atlas_right_bottom [tex_index].y;
				
				UVs [start_index].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 1].y = atlas_left_top [tex_index].y;
				
				this.quadIndex++;
			}
		}
		
		/// <summary>
		/// Same as DrawSprite, but with separate scalar multipliers w and h for the sprite size,
		/// and with the colour's alpha replaced by a.
		/// </summary>
		public void DrawSpriteUI (Vector2 position, float w, float h, Color c, float a, int tex_index)
		{	
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;	
			
			w *= atlas_sprite_size [tex_index].x;
			h *= atlas_sprite_size [tex_index].y;
			
			if (quadIndex < this.numTotalQuads) {							
				// The alpha from a overrides c.a entirely and is not scaled by CONVERT.
				c.a = a;
				int start_index = this.quadIndex * 4;				
				
				this.vertices [start_index].x = position.x - w;			
				this.vertices [start_index + 1].x = position.x - w;			
				this.vertices [start_index + 2].x = position.x + w;			
				this.vertices [start_index + 3].x = position.x + w;
						
				this.vertices [start_index].y = -position.y - h;
				this.vertices [start_index + 1].y = -position.y + h;
				this.vertices [start_index + 2].y = -position.y + h;
				this.vertices [start_index + 3].y = -position.y - h;
						
				this.vertices [start_index].z = 
						this.vertices [start_index + 1].z = 
						this.vertices [start_index + 2].z = 
						this.vertices [start_index + 3].z = this.z_offset;
		        
				this.colors [start_index] = 
						this.colors [start_index + 1] = 
						this.colors [start_index + 2] = 
						this.colors [start_index + 3] = c;
				
				UVs [start_index].x = atlas_left_top [tex_index].x;
				UVs [start_index + 1].x = atlas_left_top [tex_index].x;
				UVs [start_index + 2].x = atlas_right_bottom [tex_index].x;
				UVs [start_index + 3].x = atlas_right_bottom [tex_index].x;
				
				UVs [start_index + 2].y = atlas_left_top [tex_index].y;
				UVs [start_index + 3].y = atlas_right_bottom [tex_index].y;
				
				UVs [start_index].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 1].y = atlas_left_top [tex_index].y;
				this.quadIndex++;
			}
		}
		
		/// <summary>
		/// Rotated form of DrawSpriteUI: the half-extents are w and h times the sprite size, the
		/// rotation about position is the same as in DrawSpriteRotated, and alpha is taken from a.
		/// </summary>
		public void DrawSpriteUIRotated (Vector2 position, float w, float h, float rotation, Color c, float a, int tex_index)
		{	
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;
			
			w *= atlas_sprite_size [tex_index].x;
			h *= atlas_sprite_size [tex_index].y;
			
			if (quadIndex < this.numTotalQuads) {
				float sin = Mathf.Sin (rotation);
				float cos = Mathf.Cos (rotation);	
				
				c.a = a;
				int start_index = this.quadIndex * 4;				
				
				this.vertices [start_index].x = position.x - cos * w - sin * h;			
				this.vertices [start_index + 1].x = position.x - cos * w + sin * h;			
				this.vertices [start_index + 2].x = position.x + cos * w + sin * h;			
				this.vertices [start_index + 3].x = position.x + cos * w - sin * h;
						
				this.vertices [start_index].y = -position.y - cos * h + sin * w;
				this.vertices [start_index + 1].y = -position.y + cos * h + sin * w;
				this.vertices [start_index + 2].y = -position.y + cos * h - sin * w;
				this.vertices [start_index + 3].y = -position.y - cos * h - sin * w;
						
				this.vertices [start_index].z = 
						this.vertices [start_index + 1].z = 
						this.vertices [start_index + 2].z = 
						this.vertices [start_index + 3].z = this.z_offset;
		        
				this.colors [start_index] = 
						this.colors [start_index + 1] = 
						this.colors [start_index + 2] = 
						this.colors [start_index + 3] = c;
				
				UVs [start_index].x = atlas_left_top [tex_index].x;
				UVs [start_index + 1].x = atlas_left_top [tex_index].x;
				UVs [start_index + 2].x = atlas_right_bottom [tex_index].x;
				UVs [start_index + 3].x = atlas_right_bottom [tex_index].x;
				
				UVs [start_index + 2].y = atlas_left_top [tex_index].y;
				UVs [start_index + 3].y = atlas_right_bottom [tex_index].y;
				
				UVs [start_index].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 1].y = atlas_left_top [tex_index].y;
				this.quadIndex++;
			}
		}
		
		/// <summary>
		/// Like DrawSpriteRotated, but scale is used directly as half-extents in output units and
		/// is not multiplied by atlas_sprite_size. The texture still fills the whole tex_index
		/// cell.
		/// </summary>
		public void DrawQuadRotated (Vector2 position, Vector2 scale, float rotation, Color c, int tex_index)
		{	
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;
				
			if (quadIndex < this.numTotalQuads) {
				float sin = Mathf.Sin (rotation);
				float cos = Mathf.Cos (rotation);
				
				int start_index = this.quadIndex * 4;
					
				this.vertices [start_index].x = position.x - cos * scale.x - sin * scale.y;
				this.vertices [start_index + 1].x = position.x - cos * scale.x + sin * scale.y;
				this.vertices [start_index + 2].x = position.x + cos * scale.x + sin * scale.y;
				this.vertices [start_index + 3].x = position.x + cos * scale.x - sin * scale.y;
				
				this.vertices [start_index].y = -position.y - cos * scale.y + sin * scale.x;
				this.vertices [start_index + 1].y = -position.y + cos * scale.y + sin * scale.x;
				this.vertices [start_index + 2].y = -position.y + cos * scale.y - sin * scale.x;
				this.vertices [start_index + 3].y = -position.y - cos * scale.y - sin * scale.x;
				
				this.vertices [start_index].z =
						this.vertices [start_index + 1].z = 
						this.vertices [start_index + 2].z = 
						this.vertices [start_index + 3].z = this.z_offset; 			
		
				this.colors [start_index] = 
						this.colors [start_index + 1] = 
						this.colors [start_index + 2] = 
						this.colors [start_index + 3] = c;
				
				UVs [start_index].x = atlas_left_top [tex_index].x;
				UVs [start_index + 1].x = atlas_left_top [tex_index].x;
				UVs [start_index + 2].x = atlas_right_bottom [tex_index].x;
				UVs [start_index + 3].x = atlas_right_bottom [tex_index].x;
				
				UVs [start_index + 2].y = atlas_left_top [tex_index].y;
				UVs [start_index + 3].y = atlas_right_bottom [tex_index].y;			
				
				UVs [start_index].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 1].y = atlas_left_top [tex_index].y;
				
				this.quadIndex++;
			}
		}
		
		/// <summary>
		/// Same quad as DrawQuadRotated, then one edge's vertices get zero alpha, so the per-vertex
		/// alpha runs from 0 on that edge to c.a on the opposite edge.
		/// </summary>
		public void DrawQuadRotatedFadedLR (Vector2 position, Vector2 scale, float rotation, Color c, int tex_index, bool fade_left)
		{	
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;
				
			if (quadIndex < this.numTotalQuads) {
				float sin = Mathf.Sin (rotation);
				float cos = Mathf.Cos (rotation);
				
				int start_index = this.quadIndex * 4;
					
				this.vertices [start_index].x = position.x - cos * scale.x - sin * scale.y;
				this.vertices [start_index + 1].x = position.x - cos * scale.x + sin * scale.y;
				this.vertices [start_index + 2].x = position.x + cos * scale.x + sin * scale.y;
				this.vertices [start_index + 3].x = position.x + cos * scale.x - sin * scale.y;
				
				this.vertices [start_index].y = -position.y - cos * scale.y + sin * scale.x;
				this.vertices [start_index + 1].y = -position.y + cos * scale.y + sin * scale.x;
				this.vertices [start_index + 2].y = -position.y + cos * scale.y - sin * scale.x;
				this.vertices [start_index + 3].y = -position.y - cos * scale.y - sin * scale.x;
				
				this.vertices [start_index].z =
						this.vertices [start_index + 1].z = 
						this.vertices [start_index + 2].z = 
						this.vertices [start_index + 3].z = this.z_offset; 			
		
				this.colors [start_index] = 
						this.colors [start_index + 1] = 
						this.colors [start_index + 2] = 
						this.colors [start_index + 3] = c;
					
				
				// At rotation 0, vertices 0 and 1 are the left edge and vertices 2 and 3 the
				// right. fade_left picks which pair goes transparent, and the other pair keeps
				// c.a.
				if (fade_left) {
					this.colors [start_index].a =
						this.colors [start_index + 1].a = 0;
				} else {
					this.colors [start_index + 2].a =
						this.colors [start_index + 3].a = 0;	
				}
				
				UVs [start_index].x = atlas_left_top [tex_index].x;
				UVs [start_index + 1].x = atlas_left_top [tex_index].x;
				UVs [start_index + 2].x = atlas_right_bottom [tex_index].x;
				UVs [start_index + 3].x = atlas_right_bottom [tex_index].x;
				
				UVs [start_index + 2].y = atlas_left_top [tex_index].y;
				UVs [start_index + 3].y = atlas_right_bottom [tex_index].y;			
				
				UVs [start_index].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 1].y = atlas_left_top [tex_index].y;
				
				this.quadIndex++;
			}
		}
		
		/// <summary>
		/// Same as DrawQuadRotated, but the caller supplies an extra depth that is added to
		/// z_offset for all four vertices.
		/// </summary>
		public void DrawQuadRotatedDepth (Vector2 position, float depth, Vector2 scale, float rotation, Color c, int tex_index)
		{	
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;
				
			if (quadIndex < this.numTotalQuads) {
				float sin = Mathf.Sin (rotation);
				float cos = Mathf.Cos (rotation);
				
				int start_index = this.quadIndex * 4;
					
				this.vertices [start_index].x = position.x - cos * scale.x - sin * scale.y;
				this.vertices [start_index + 1].x = position.x - cos * scale.x + sin * scale.y;
				this.vertices [start_index + 2].x = position.x + cos * scale.x + sin * scale.y;
				this.vertices [start_index + 3].x = position.x + cos * scale.x - sin * scale.y;
				
				this.vertices [start_index].y = -position.y - cos * scale.y + sin * scale.x;
				this.vertices [start_index + 1].y = -position.y + cos * scale.y + sin * scale.x;
				this.vertices [start_index + 2].y = -position.y + cos * scale.y - sin * scale.x;
				this.vertices [start_index + 3].y = -position.y - cos * scale.y - sin * scale.x;
				
				// For example, with depth 5 and z_offset 2 every vertex gets z = 7, while the
				// other draw methods would give 2.
				this.vertices [start_index].z =
						this.vertices [start_index + 1].z = 
						this.vertices [start_index + 2].z = 
						this.vertices [start_index + 3].z = depth + this.z_offset; 			
		
				this.colors [start_index] = 
						this.colors [start_index + 1] = 
						this.colors [start_index + 2] = 
						this.colors [start_index + 3] = c;
				
				UVs [start_index].x = atlas_left_top [tex_index].x;
				UVs [start_index + 1].x = atlas_left_top [tex_index].x;
				UVs [start_index + 2].x = atlas_right_bottom [tex_index].x;
				UVs [start_index + 3].x = atlas_right_bottom [tex_index].x;
				
				UVs [start_index + 2].y = atlas_left_top [tex_index].y;
				UVs [start_index + 3].y = atlas_right_bottom [tex_index].y;			
				
				UVs [start_index].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 1].y = atlas_left_top [tex_index].y;
				
				this.quadIndex++;
			}
		}
		
		/// <summary>
		/// Axis-aligned quad centred on position. scale gives the half-extents directly, and the
		/// UVs cover the full tex_index cell.
		/// </summary>
		public void DrawQuad (Vector2 position, Vector2 scale, Color c, int tex_index)
		{	
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;
				
			if (quadIndex < this.numTotalQuads) {
				int start_index = this.quadIndex * 4;
					
				this.vertices [start_index].x = position.x - scale.x;
				this.vertices [start_index + 1].x = position.x - scale.x;
				this.vertices [start_index + 2].x = position.x + scale.x;
				this.vertices [start_index + 3].x = position.x + scale.x;
				
				this.vertices [start_index].y = -position.y - scale.y;
				this.vertices [start_index + 1].y = -position.y + scale.y;
				this.vertices [start_index + 2].y = -position.y + scale.y;
				this.vertices [start_index + 3].y = -position.y - scale.y;
				
				this.vertices [start_index].z =
						this.vertices [start_index + 1].z = 
						this.vertices [start_index + 2].z = 
						this.vertices [start_index + 3].z = this.z_offset; 			
		
				this.colors [start_index] = 
						this.colors [start_index + 1] = 
						this.colors [start_index + 2] = 
						this.colors [start_index + 3] = c;
				
				UVs [start_index].x = atlas_left_top [tex_index].x;
				UVs [start_index + 1].x = atlas_left_top [tex_index].x;
				UVs [start_index + 2].x = atlas_right_bottom [tex_index].x;
				UVs [start_index + 3].x = atlas_right_bottom [tex_index].x;
				
				UVs [start_index + 2].y = atlas_left_top [tex_index].y;
				UVs [start_index + 3].y = atlas_right_bottom [tex_index].y;			
				
				UVs [start_index].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 1].y = atlas_left_top [tex_index].y;
				
				this.quadIndex++;
			}
		}
		
		/**************************/
		/** DRAW QUAD             */
		/**************************/
		public void DrawQuadUI (Vector2 position, float w, float h, Color c, float a, int tex_index)
		{	
			// DrawQuadUI is an axis-aligned quad with w and h as half-extents in output units,
			// independent of sprite size, and with the colour's alpha replaced by a.
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;			
			
			if (quadIndex < this.numTotalQuads) {
				c.a = a;
				int start_index = this.quadIndex * 4;
				
				this.vertices [start_index].x = position.x - w;			
				this.vertices [start_index + 1].x = position.x - w;			
				this.vertices [start_index + 2].x = position.x + w;			
				this.vertices [start_index + 3].x = position.x + w;
				
				this.vertices [start_index].y = -position.y - h;
				this.vertices [start_index + 1].y = -position.y + h;
				this.vertices [start_index + 2].y = -position.y + h;
				this.vertices [start_index + 3].y = -position.y - h;
				
				this.vertices [start_index].z = 
						this.vertices [start_index + 1].z = 
						this.vertices [start_index + 2].z = 
						this.vertices [start_index + 3].z = this.z_offset;
				
				this.colors [start_index] = 
						this.colors [start_index + 1] = 
						this.colors [start_index + 2] = 
						this.colors [start_index + 3] = c;
				
				UVs [start_index].x = atlas_left_top [tex_index].x;
				UVs [start_index + 1].x = atlas_left_top [tex_index].x;
				UVs [start_index + 2].x = atlas_right_bottom [tex_index].x;
				UVs [start_index + 3].x = atlas_right_bottom [tex_index].x;
				
				UVs [start_index + 2].y = atlas_left_top [tex_index].y;
				UVs [start_index + 3].y = atlas_right_bottom [tex_index].y;
				
				UVs [start_index].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 1].y = atlas_left_top [tex_index].y;
							
				this.quadIndex++;
			}
		}
		
		/// <summary>
		/// Rotated form of DrawQuadUI. w and h are unscaled half-extents, the rotation about
		/// position is as in DrawQuadRotated, and alpha comes from a.
		/// </summary>
		public void DrawQuadUIRotated (Vector2 position, float w, float h, float rotation, Color c, float a, int tex_index)
		{	
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;		
			
			if (quadIndex < this.numTotalQuads) {
				float sin = Mathf.Sin (rotation);
				float cos = Mathf.Cos (rotation);
				
				c.a = a;
				int start_index = this.quadIndex * 4;
				
				this.vertices [start_index].x = position.x - cos * w - sin * h;			
				this.vertices [start_index + 1].x = position.x - cos * w + sin * h;			
				this.vertices [start_index + 2].x = position.x + cos * w + sin * h;			
				this.vertices [start_index + 3].x = position.x + cos * w - sin * h;
				
				this.vertices [start_index].y = -position.y - cos * h + sin * w;
				this.vertices [start_index + 1].y = -position.y + cos * h + sin * w;
				this.vertices [start_index + 2].y = -position.y + cos * h - sin * w;
				this.vertices [start_index + 3].y = -position.y - cos * h - sin * w;
				
				this.vertices [start_index].z = 
						this.vertices [start_index + 1].z = 
						this.vertices [start_index + 2].z = 
						this.vertices [start_index + 3].z = z_offset;
				
				this.colors [start_index] = 
						this.colors [start_index + 1] = 
						this.colors [start_index + 2] = 
						this.colors [start_index + 3] = c;
				
				UVs [start_index].x = atlas_left_top [tex_index].x;
				UVs [start_index + 1].x = atlas_left_top [tex_index].x;
				UVs [start_index + 2].x = atlas_right_bottom [tex_index].x;
				UVs [start_index + 3].x = atlas_right_bottom [tex_index].x;
				
				UVs [start_index + 2].y = atlas_left_top [tex_index].y;
				UVs [start_index + 3].y = atlas_right_bottom [tex_index].y;
				
				UVs [start_index].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 1].y = atlas_left_top [tex_index].y;
				
				this.quadIndex++;
			}
		}
		
		/// <summary>
		/// Same geometry, colour and alpha as DrawQuadUIRotated. Only the v coordinates differ,
		/// which shows the atlas cell upside down.
		/// </summary>
		public void DrawQuadUIRotatedFlip (Vector2 position, float w, float h, float rotation, Color c, float a, int tex_index)
		{	
			c.r *= RGame.CONVERT;
			c.g *= RGame.CONVERT;
			c.b *= RGame.CONVERT;		
			
			if (quadIndex < this.numTotalQuads) {
				float sin = Mathf.Sin (rotation);
				float cos = Mathf.Cos (rotation);
				
				c.a = a;
				int start_index = this.quadIndex * 4;
				
				this.vertices [start_index].x = position.x - cos * w - sin * h;			
				this.vertices [start_index + 1].x = position.x - cos * w + sin * h;			
				this.vertices [start_index + 2].x = position.x + cos * w + sin * h;			
				this.vertices [start_index + 3].x = position.x + cos * w - sin * h;
				
				this.vertices [start_index].y = -position.y - cos * h + sin * w;
				this.vertices [start_index + 1].y = -position.y + cos * h + sin * w;
				this.vertices [start_index + 2].y = -position.y + cos * h - sin * w;
				this.vertices [start_index + 3].y = -position.y - cos * h - sin * w;
				
				this.vertices [start_index].z = 
						this.vertices [start_index + 1].z = 
						this.vertices [start_index + 2].z = 
						this.vertices [start_index + 3].z = z_offset;
				
				this.colors [start_index] = 
						this.colors [start_index + 1] = 
						this.colors [start_index + 2] = 
						this.colors [start_index + 3] = c;
				
				UVs [start_index].x = atlas_left_top [tex_index].x;	
				UVs [start_index + 1].x = atlas_left_top [tex_index].x;
				UVs [start_index + 2].x = atlas_right_bottom [tex_index].x;
				UVs [start_index + 3].x = atlas_right_bottom [tex_index].x;
				
								
				// The top and bottom v are swapped compared with the other quads: bottom vertices
				// 0 and 3 get the cell's top v, and top vertices 1 and 2 get its bottom v.
				// Horizontal u is unchanged, so the image flips vertically only.
				UVs [start_index].y = atlas_left_top [tex_index].y;
				UVs [start_index + 1].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 2].y = atlas_right_bottom [tex_index].y;
				UVs [start_index + 3].y = atlas_left_top [tex_index].y;
				
				this.quadIndex++;
			}
		}
	}	
}
