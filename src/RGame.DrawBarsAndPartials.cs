/*
 * Appends quads to the vertex, color and UV arrays that RGame shares across these methods. Each
 * method claims slots starting at quadIndex and writes four vertices at quadIndex * 4, taking z
 * from z_offset, one color, and the atlas cell of tex_index bounded by atlas_left_top and
 * atlas_right_bottom. It then advances quadIndex, and when numTotalQuads leaves too few slots the
 * call does nothing. The bar methods place three quads that stretch one middle row or column of a
 * sprite between two caps. The other methods add rotation, an edge fade, a vertical flip or a
 * centred partial crop, and vertex y is always the negated position.y.
 */
using UnityEngine;

namespace Ralvelia
{
    public partial class RGame
    {
        // - - - - - - - - - - - - - - -
        public void DrawBarVertical(Vector2 position, Vector2 scale, float height, Color c, int tex_index)
        {

            // Builds a vertical bar from three stacked quads of width 2*scale.x: a bottom cap of
            // height scale.y, a middle of length height, and a top cap of height scale.y, for a
            // total height of height + 2*scale.y. Only r, g and b are scaled by CONVERT, while
            // alpha is used as passed, so callers must give the colour channels in the scale
            // CONVERT expects. Color is a struct, so the caller's value is unchanged.
            c.r *= CONVERT; // 0.003921569f;
            c.g *= CONVERT; //0.003921569f;
            c.b *= CONVERT; //0.003921569f;

            // The bar needs three free slots. With numTotalQuads 100, quadIndex must be at most 97
            // so that slots 97, 98 and 99 are written. When fewer remain, nothing is drawn and
            // quadIndex is unchanged, so a bar is never left half-written.
            if (quadIndex < numTotalQuads - 2)
            {
                // preencher quadrado inferior
                int v = quadIndex * 4;
                vertices[v].x = position.x - scale.x;
                vertices[v + 1].x = position.x - scale.x;
                vertices[v + 2].x = position.x + scale.x;
                vertices[v + 3].x = position.x + scale.x;

                // The bottom cap runs from -position.y - scale.y up to -position.y, where the
                // middle starts. Example: position.y 0, scale.y 2 and height 10 put the caps at
                // -2..0 and 10..12 and the middle at 0..10.
                vertices[v].y = -position.y - scale.y;
                vertices[v + 1].y = -position.y + 0;
                vertices[v + 2].y = -position.y + 0;
                vertices[v + 3].y = -position.y - scale.y;

                vertices[v].z = vertices[v + 1].z = vertices[v + 2].z = vertices[v + 3].z = z_offset;


                colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = c;

                UVs[v].x = atlas_left_top[tex_index].x;
                UVs[v + 1].x = atlas_left_top[tex_index].x;
                UVs[v + 2].x = atlas_right_bottom[tex_index].x;
                UVs[v + 3].x = atlas_right_bottom[tex_index].x;
                // The bottom cap maps the lower half of the atlas cell in y: its upper edge
                // samples the midpoint between the cell's top and bottom, and its lower edge
                // samples the cell's bottom.
                UVs[v + 2].y = (atlas_left_top[tex_index].y + atlas_right_bottom[tex_index].y) * 0.5f;
                UVs[v + 3].y = atlas_right_bottom[tex_index].y;
                UVs[v].y = atlas_right_bottom[tex_index].y;
                UVs[v + 1].y = UVs[v + 2].y;

                quadIndex++;

                // preencher quadrado do meio
                v = quadIndex * 4;
                vertices[v].x = position.x - scale.x;
                vertices[v + 1].x = position.x - scale.x;
                vertices[v + 2].x = position.x + scale.x;
                vertices[v + 3].x = position.x + scale.x;

                vertices[v].y = -position.y;
                vertices[v + 1].y = -position.y + height;
                vertices[v + 2].y = -position.y + height;
                vertices[v + 3].y = -position.y;
                
                vertices[v].z = vertices[v + 1].z = vertices[v + 2].z = vertices[v + 3].z = z_offset;

                colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = c;

                UVs[v].x = atlas_left_top[tex_index].x;
                UVs[v + 1].x = atlas_left_top[tex_index].x;
                UVs[v + 2].x = atlas_right_bottom[tex_index].x;
                UVs[v + 3].x = atlas_right_bottom[tex_index].x;
                // Every middle vertex samples the same y, the cell's vertical midpoint, so the
                // middle stretches a single row of the sprite across any height without distorting
                // the caps.
                UVs[v + 2].y = (atlas_left_top[tex_index].y + atlas_right_bottom[tex_index].y) * 0.5f;
                UVs[v + 3].y = UVs[v + 2].y;
                UVs[v].y = UVs[v + 2].y;
                UVs[v + 1].y = UVs[v + 2].y;

                quadIndex++;

                // preencher quadrado superior
                v = quadIndex * 4;
                vertices[v].x = position.x - scale.x;
                vertices[v + 1].x = position.x - scale.x;
                vertices[v + 2].x = position.x + scale.x;
                vertices[v + 3].x = position.x + scale.x;
             
                // The top cap starts where the middle ends and reaches scale.y higher.
                vertices[v].y = -position.y + height;
                vertices[v + 1].y = -position.y + height + scale.y;
                vertices[v + 2].y = -position.y + height + scale.y;
                vertices[v + 3].y = -position.y + height;
                
                vertices[v].z = vertices[v + 1].z = vertices[v + 2].z = vertices[v + 3].z = z_offset;

                colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = c;

                UVs[v].x = atlas_left_top[tex_index].x;
                UVs[v + 1].x = atlas_left_top[tex_index].x;
                UVs[v + 2].x = atlas_right_bottom[tex_index].x;
                UVs[v + 3].x = atlas_right_bottom[tex_index].x;
                // The top cap maps the upper half of the cell: its top edge samples the cell's top
                // and its lower edge the midpoint, mirroring the bottom cap.
                UVs[v + 2].y = atlas_left_top[tex_index].y;
                UVs[v + 3].y = (atlas_left_top[tex_index].y + atlas_right_bottom[tex_index].y) * 0.5f;
                UVs[v].y = UVs[v + 3].y;
                UVs[v + 1].y = atlas_left_top[tex_index].y;

                quadIndex++;
                

            }
        }
        // - - - - - - - - - - - - - - -
        public void DrawQuadRotatedFaded(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index, int dir)
        {

            // Draws one quad of half-extents scale turned by rotation about position, then drops
            // alpha to zero along the edge chosen by dir. Alpha is not scaled by CONVERT, so c.a
            // sets the opaque side directly.
            c.r *= CONVERT; // 0.003921569f;
            c.g *= CONVERT; //0.003921569f;
            c.b *= CONVERT; //0.003921569f;

            // preencher quadrado
            if (quadIndex < numTotalQuads)
            {
                // Mathf.Sin and Mathf.Cos take radians.
                float sin = Mathf.Sin(rotation);
                float cos = Mathf.Cos(rotation);

                int v = quadIndex * 4;

                // Each corner is its unrotated offset (±scale.x, ±scale.y) turned by -rotation in
                // vertex space. At rotation 0, sin 0 and cos 1 reduce these to the same corners
                // DrawQuadFlip writes. Example: rotation π/2 moves corner v from (position.x -
                // scale.x, -position.y - scale.y) to (position.x - scale.y, -position.y +
                // scale.x).
                vertices[v].x = position.x - (cos * scale.x) - (sin * scale.y);
                vertices[v+1].x = position.x - (cos * scale.x) + (sin * scale.y);
                vertices[v+2].x = position.x + (cos * scale.x) + (sin * scale.y);
                vertices[v+3].x = position.x + (cos * scale.x) - (sin * scale.y);

                vertices[v].y = -position.y - (cos * scale.y) + (sin * scale.x);
                vertices[v + 1].y = -position.y + (cos * scale.y) + (sin * scale.x);
                vertices[v + 2].y = -position.y + (cos * scale.y) - (sin * scale.x);
                vertices[v + 3].y = -position.y - (cos * scale.y) - (sin * scale.x);


                vertices[v].z = vertices[v + 1].z = vertices[v + 2].z = vertices[v + 3].z = z_offset;


                // All four corners get c first. The switch then overrides alpha on two adjacent
                // corners, so the alpha interpolated across the quad ramps from c.a down to 0
                // toward that edge.
                colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = c;
                 
                // dir picks the transparent edge in unrotated vertex space: 0 the left (v, v+1), 1
                // the upper (v+1, v+2), 2 the right (v+2, v+3), 3 the lower (v+3, v). Any other
                // value leaves the quad uniformly c.
                switch (dir) 
                { 
                    case 0: 
                        colors[v].a = colors[v + 1].a = 0; 
                    break; 
                    case 1: 
                        colors[v + 1].a = colors[v + 2].a = 0; 
                    break; 
                    case 2: 
                        colors[v + 2].a = colors[v + 3].a = 0; 
                    break; 
                    case 3: 
                        colors[v + 3].a = colors[v].a = 0; 
                    break; 
                } 

                // The UVs map the whole atlas cell unflipped, in the same layout as DrawQuadFlip
                // with flip false.
                UVs[v].x = atlas_left_top[tex_index].x;
                UVs[v + 1].x = atlas_left_top[tex_index].x;
                UVs[v + 2].x = atlas_right_bottom[tex_index].x;
                UVs[v + 3].x = atlas_right_bottom[tex_index].x;

                UVs[v + 2].y = atlas_left_top[tex_index].y;
                UVs[v + 3].y = atlas_right_bottom[tex_index].y;
                UVs[v].y = atlas_right_bottom[tex_index].y;
                UVs[v + 1].y = atlas_left_top[tex_index].y;
                quadIndex++;
            }
        }
        // - - - - - - - - - - - - - - -
        public void DrawQuadFlip(Vector2 position, Vector2 scale, Color c, int tex_index, bool flip)
        {
            // Draws one axis-aligned quad of width 2*scale.x and height 2*scale.y, centred on
            // (position.x, -position.y), and skips it when the buffer is full.
            c.r *= CONVERT; // 0.003921569f;
            c.g *= CONVERT; //0.003921569f;
            c.b *= CONVERT; //0.003921569f;

            // preencher quadrado
            if (quadIndex < numTotalQuads)
            {
                // Corner order used by every quad here: v lower-left, v+1 upper-left, v+2
                // upper-right, v+3 lower-right, where upper means larger vertex y.
                int v = quadIndex * 4;
                vertices[v].x = position.x - scale.x;
                vertices[v + 1].x = position.x - scale.x;
                vertices[v + 2].x = position.x + scale.x;
                vertices[v + 3].x = position.x + scale.x;

                vertices[v].y = -position.y - scale.y;
                vertices[v + 1].y = -position.y + scale.y;
                vertices[v + 2].y = -position.y + scale.y;
                vertices[v + 3].y = -position.y - scale.y;
                
                vertices[v].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;

                colors[v] = colors[v+1] = colors[v+2] = colors[v+3] = c;

                // Unflipped, the upper corners sample the cell's top y and the lower corners its
                // bottom y.
                if (!flip)
                {
                    UVs[v].x = atlas_left_top[tex_index].x;
                    UVs[v + 1].x = atlas_left_top[tex_index].x;
                    UVs[v + 2].x = atlas_right_bottom[tex_index].x;
                    UVs[v + 3].x = atlas_right_bottom[tex_index].x;

                    UVs[v + 2].y = atlas_left_top[tex_index].y;
                    UVs[v + 3].y = atlas_right_bottom[tex_index].y;
                    UVs[v].y = atlas_right_bottom[tex_index].y;
                    UVs[v + 1].y = atlas_left_top[tex_index].y;
                }
                else
                {
                    // flip swaps only the y coordinates, so the sprite is mirrored vertically; the
                    // x mapping is identical in both branches.
                    UVs[v].x = atlas_left_top[tex_index].x;
                    UVs[v + 1].x = atlas_left_top[tex_index].x;
                    UVs[v + 2].x = atlas_right_bottom[tex_index].x;
                    UVs[v + 3].x = atlas_right_bottom[tex_index].x;

                    UVs[v ].y = atlas_left_top[tex_index].y;
                    UVs[v + 1].y = atlas_right_bottom[tex_index].y;
                    UVs[v + 2].y = atlas_right_bottom[tex_index].y;
                    UVs[v + 3].y = atlas_left_top[tex_index].y;
                }

                quadIndex++;
            }
        }
        // - - - - - - - - - - - - - - -
        public void DrawQuadPartial(Vector2 position, Vector2 scale, Color c, float partial, int tex_index, bool flip)
        {
            // Draws an axis-aligned quad whose half-height is scale.y * partial while the width
            // stays 2*scale.x, cropping the texture to match. partial is not clamped: 1 gives the
            // full quad, 0 a zero-height quad, and values outside 0..1 pass straight through.
            c.r *= CONVERT; // 0.003921569f;
            c.g *= CONVERT; //0.003921569f;
            c.b *= CONVERT; //0.003921569f;

            // preencher quadrado
            if (quadIndex < numTotalQuads)
            {
                int v = quadIndex * 4;
                vertices[v].x = position.x - scale.x;
                vertices[v + 1].x = position.x - scale.x;
                vertices[v + 2].x = position.x + scale.x;
                vertices[v + 3].x = position.x + scale.x;

                vertices[v].y = -position.y - scale.y * partial;
                vertices[v + 1].y = -position.y + scale.y * partial;
                vertices[v + 2].y = -position.y + scale.y * partial;
                vertices[v + 3].y = -position.y - scale.y * partial;

                vertices[v].z = vertices[v + 1].z = vertices[v + 2].z = vertices[v + 3].z = z_offset;

                colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = c;

                // p1 and p2 come from WeightedAverage of the cell's top and bottom y, with weights
                // 0.5 - partial/2 and 0.5 + partial/2. The weights close in on 0.5 as partial
                // shrinks, just as the vertex half-height does. Example: partial 0.5 gives weights
                // 0.25 and 0.75, and partial 1 gives 0 and 1.
                float p1 = WeightedAverage(atlas_left_top[tex_index].y, atlas_right_bottom[tex_index].y, 0.5f - partial * 0.5f);
                float p2 = WeightedAverage(atlas_left_top[tex_index].y, atlas_right_bottom[tex_index].y, 0.5f + partial * 0.5f);

                if (!flip)
                {
                    UVs[v].x = atlas_left_top[tex_index].x;
                    UVs[v + 1].x = atlas_left_top[tex_index].x;
                    UVs[v + 2].x = atlas_right_bottom[tex_index].x;
                    UVs[v + 3].x = atlas_right_bottom[tex_index].x;

                    // Unflipped, the upper corners take p1 and the lower corners p2, following
                    // DrawQuadFlip's top and bottom layout.
                    UVs[v + 2].y = p1;
                    UVs[v + 3].y = p2;
                    UVs[v].y = p2;
                    UVs[v + 1].y = p1;
                }
                else
                {
                    UVs[v].x = atlas_left_top[tex_index].x;
                    UVs[v + 1].x = atlas_left_top[tex_index].x;
                    UVs[v + 2].x = atlas_right_bottom[tex_index].x;
                    UVs[v + 3].x = atlas_right_bottom[tex_index].x;
 
                    // Flipped, p1 and p2 swap between the upper and lower corners, mirroring the
                    // cropped band vertically.
                    UVs[v].y = p1;
                    UVs[v + 1].y = p2;
                    UVs[v + 2].y = p2;
                    UVs[v + 3].y = p1;
                }


                quadIndex++;
            }
        }
        // - - - - - - - - - - - - - - -
        public void DrawQuadPartialRotated(Vector2 position, Vector2 scale, float rotation, Color c, float partial, int tex_index, bool flip)
        {
            // Combines the rotation of DrawQuadRotatedFaded with the crop of DrawQuadPartial,
            // without an edge fade, so all four corners keep c.
            c.r *= CONVERT; // 0.003921569f;
            c.g *= CONVERT; //0.003921569f;
            c.b *= CONVERT; //0.003921569f;

            // preencher quadrado
            if (quadIndex < numTotalQuads)
            {
                float sin = Mathf.Sin(rotation);
                float cos = Mathf.Cos(rotation);

                int v = quadIndex * 4;

                // Only the scale.y terms are multiplied by partial, so the quad shrinks along its
                // own rotated height axis and keeps its full width.
                vertices[v].x = position.x - (cos * scale.x) - (sin * scale.y * partial);
                vertices[v + 1].x = position.x - (cos * scale.x) + (sin * scale.y * partial);
                vertices[v + 2].x = position.x + (cos * scale.x) + (sin * scale.y * partial);
                vertices[v + 3].x = position.x + (cos * scale.x) - (sin * scale.y * partial);

                vertices[v].y = -position.y - (cos * scale.y * partial) + (sin * scale.x);
                vertices[v + 1].y = -position.y + (cos * scale.y * partial) + (sin * scale.x);
                vertices[v + 2].y = -position.y + (cos * scale.y * partial) - (sin * scale.x);
                vertices[v + 3].y = -position.y - (cos * scale.y * partial) - (sin * scale.x);
               
                vertices[v].z = vertices[v + 1].z = vertices[v + 2].z = vertices[v + 3].z = z_offset;

                colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = c;

                // The crop weights match DrawQuadPartial, so a given partial shows the same band
                // of the sprite at any rotation.
                float p1 = WeightedAverage(atlas_left_top[tex_index].y, atlas_right_bottom[tex_index].y, 0.5f - partial * 0.5f);
                float p2 = WeightedAverage(atlas_left_top[tex_index].y, atlas_right_bottom[tex_index].y, 0.5f + partial * 0.5f);

                if (!flip)
                {
                    UVs[v].x = atlas_left_top[tex_index].x;
                    UVs[v + 1].x = atlas_left_top[tex_index].x;
                    UVs[v + 2].x = atlas_right_bottom[tex_index].x;
                    UVs[v + 3].x = atlas_right_bottom[tex_index].x;
                    UVs[v + 2].y = p1;
                    UVs[v + 3].y = p2;
                    UVs[v].y = p2;
                    UVs[v + 1].y = p1;
                }
                else
                {
                    UVs[v].x = atlas_left_top[tex_index].x;
                    UVs[v + 1].x = atlas_left_top[tex_index].x;
                    UVs[v + 2].x = atlas_right_bottom[tex_index].x;
                    UVs[v + 3].x = atlas_right_bottom[tex_index].x;
                    UVs[v].y = p1;
                    UVs[v + 1].y = p2;
                    UVs[v + 2].y = p2;
                    UVs[v + 3].y = p1;
                }


                quadIndex++;
            }
        }
        // - - - - - - - - - - - - - - -
        public void DrawSpriteBarHorizontal(Vector2 position, float w, float h,  float middle, Color c, int tex_index)
        {
            // Builds a horizontal bar from a left cap, a stretched middle and a right cap. w, h
            // and middle are first multiplied by the sprite size of tex_index in
            // atlas_sprite_size, so callers pass them as multiples of that size.
            c.r *= CONVERT; // 0.003921569f;
            c.g *= CONVERT; //0.003921569f;
            c.b *= CONVERT; //0.003921569f;

            w *= atlas_sprite_size[tex_index].x;
            h *= atlas_sprite_size[tex_index].y;
            middle *= atlas_sprite_size[tex_index].x;
            // Shifting left by half the middle length centres the middle on the given x. Example:
            // x 10, a scaled middle of 4 and a w of 2 put the left cap at 6..8, the middle at
            // 8..12 and the right cap at 12..14, for a total width of middle + 2*w.
            position.x -= middle * .5f;
            // This is the same three-slot check as DrawBarVertical; without room, the whole bar is
            // skipped.
            if (quadIndex < numTotalQuads - 2)
            {
                // preencher quadrado esquerdo
                int v = quadIndex * 4;
                vertices[v].x = position.x - w;
                vertices[v + 1].x = position.x - w;
                vertices[v + 2].x = position.x + 0;
                vertices[v + 3].x = position.x + 0;

                // h is a half-height: every segment spans 2*h in y around -position.y.
                vertices[v].y = -position.y - h;
                vertices[v + 1].y = -position.y + h;
                vertices[v + 2].y = -position.y + h;
                vertices[v + 3].y = -position.y - h;

                vertices[v].z = vertices[v + 1].z = vertices[v + 2].z = vertices[v + 3].z =z_offset;

                colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = c;

                // The left cap maps the left half of the cell in x, from its left edge to the
                // horizontal midpoint, and the full cell in y.
                UVs[v].x = atlas_left_top[tex_index].x;
                UVs[v + 1].x = atlas_left_top[tex_index].x;
                UVs[v + 3].x = UVs[v + 2].x = (atlas_left_top[tex_index].x + atlas_right_bottom[tex_index].x) * .5f;
                UVs[v + 2].y = atlas_left_top[tex_index].y;
                UVs[v + 3].y = atlas_right_bottom[tex_index].y;
                UVs[v].y = atlas_right_bottom[tex_index].y;
                UVs[v + 1].y = atlas_left_top[tex_index].y;


                quadIndex++;

                // preencher quadrado do meio
                v = quadIndex * 4;
                vertices[v].x = position.x;
                vertices[v + 1].x = position.x;
                vertices[v + 2].x = position.x + middle;
                vertices[v + 3].x = position.x + middle;

                vertices[v].y = -position.y - h;
                vertices[v + 1].y = -position.y + h;
                vertices[v + 2].y = -position.y +h;
                vertices[v + 3].y = -position.y - h;

                vertices[v].z = vertices[v + 1].z = vertices[v + 2].z = vertices[v + 3].z = z_offset;

                colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = c;

                // Every middle vertex samples the cell's horizontal midpoint, so a single column
                // is stretched across the middle length.
                UVs[v + 3].x = UVs[v + 2].x = UVs[v + 1].x = UVs[v].x = (atlas_left_top[tex_index].x + atlas_right_bottom[tex_index].x) * .5f;
                UVs[v + 2].y = atlas_left_top[tex_index].y;
                UVs[v + 3].y = atlas_right_bottom[tex_index].y;
                UVs[v].y = atlas_right_bottom[tex_index].y;
                UVs[v + 1].y = atlas_left_top[tex_index].y;

                quadIndex++;

                // preencher quadrado direito
                v = quadIndex * 4;
                vertices[v].x = position.x + middle;
                vertices[v + 1].x = position.x + middle;
                vertices[v + 2].x = position.x + middle + w;
                vertices[v + 3].x = position.x + middle + w;

                vertices[v].y = -position.y  - h;
                vertices[v + 1].y = -position.y + h;
                vertices[v + 2].y = -position.y + h;
                vertices[v + 3].y = -position.y - h;

                vertices[v].z = vertices[v + 1].z = vertices[v + 2].z = vertices[v + 3].z = z_offset;

                colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = c;

                // The right cap maps from the midpoint to the cell's right edge, mirroring the
                // left cap.
                UVs[v ].x = UVs[v + 1].x = (atlas_left_top[tex_index].x + atlas_right_bottom[tex_index].x) * .5f;
                UVs[v + 2].x = atlas_right_bottom[tex_index].x;
                UVs[v + 3].x = atlas_right_bottom[tex_index].x;
                UVs[v + 2].y = atlas_left_top[tex_index].y;
                UVs[v + 3].y = atlas_right_bottom[tex_index].y;
                UVs[v].y = atlas_right_bottom[tex_index].y;
                UVs[v + 1].y = atlas_left_top[tex_index ].y;
                // quadIndex ends three slots past where the bar began.
                quadIndex++;
            }
        }
    }
}
