/*
 * Renders one frame through five layers, looked up by InitDrawing, and builds the sprite UV tables
 * the draw calls index into. InitAtlasUVs turns the pixel rectangles of the base and normal-map
 * atlases into UV corners and half-sizes, and SetAtlas picks which set the next sprite calls read.
 * Draw sends menus and gameplay to their own sequences. Each sequence opens a layer, submits
 * sprites for players, enemies, projectiles, items, particles, borders or UI, then closes that
 * layer before opening the next. Players, enemies and projectiles are drawn in several passes, so
 * each layer of their sprites is submitted for every object before the next layer starts.
 */
using UnityEngine;

namespace Ralvelia
{
    public partial class RGame {
        /// <summary>
        /// Fills base-atlas entries 0 to 49 with pixel rectangles: left and top from the atlas
        /// corner, then width and height. The draw calls in this file pass these entry numbers as
        /// their last argument, for example 7 for solid lines and 47 for the reticle. InitAtlasUVs
        /// calls this first and then converts every entry to UVs, so changing a rectangle here
        /// takes effect the next time InitAtlasUVs runs.
        /// </summary>
        public void InitAtlas() {
            atlas_coordinates[0].left = 999;
            atlas_coordinates[0].top = 1;
            atlas_coordinates[0].width = 16;
            atlas_coordinates[0].height = 16;
            atlas_coordinates[1].left = 947;
            atlas_coordinates[1].top = 1;
            atlas_coordinates[1].width = 16;
            atlas_coordinates[1].height = 128;
            atlas_coordinates[2].left = 631;
            atlas_coordinates[2].top = 1;
            atlas_coordinates[2].width = 36;
            atlas_coordinates[2].height = 148;
            atlas_coordinates[3].left = 555;
            atlas_coordinates[3].top = 1;
            atlas_coordinates[3].width = 36;
            atlas_coordinates[3].height = 148;
            atlas_coordinates[4].left = 517;
            atlas_coordinates[4].top = 1;
            atlas_coordinates[4].width = 36;
            atlas_coordinates[4].height = 148;
            atlas_coordinates[5].left = 929;
            atlas_coordinates[5].top = 1;
            atlas_coordinates[5].width = 16;
            atlas_coordinates[5].height = 128;
            atlas_coordinates[6].left = 593;
            atlas_coordinates[6].top = 1;
            atlas_coordinates[6].width = 36;
            atlas_coordinates[6].height = 148;
            atlas_coordinates[7].left = 391;
            atlas_coordinates[7].top = 281;
            atlas_coordinates[7].width = 128;
            atlas_coordinates[7].height = 128;
            atlas_coordinates[8].left = 1;
            atlas_coordinates[8].top = 389;
            atlas_coordinates[8].width = 128;
            atlas_coordinates[8].height = 128;
            atlas_coordinates[9].left = 777;
            atlas_coordinates[9].top = 261;
            atlas_coordinates[9].width = 128;
            atlas_coordinates[9].height = 128;
            atlas_coordinates[10].left = 261;
            atlas_coordinates[10].top = 389;
            atlas_coordinates[10].width = 128;
            atlas_coordinates[10].height = 128;
            atlas_coordinates[11].left = 929;
            atlas_coordinates[11].top = 131;
            atlas_coordinates[11].width = 72;
            atlas_coordinates[11].height = 72;
            atlas_coordinates[12].left = 131;
            atlas_coordinates[12].top = 389;
            atlas_coordinates[12].width = 128;
            atlas_coordinates[12].height = 128;
            atlas_coordinates[13].left = 1;
            atlas_coordinates[13].top = 1;
            atlas_coordinates[13].width = 256;
            atlas_coordinates[13].height = 256;
            atlas_coordinates[14].left = 647;
            atlas_coordinates[14].top = 261;
            atlas_coordinates[14].width = 128;
            atlas_coordinates[14].height = 128;
            atlas_coordinates[15].left = 799;
            atlas_coordinates[15].top = 131;
            atlas_coordinates[15].width = 128;
            atlas_coordinates[15].height = 128;
            atlas_coordinates[16].left = 669;
            atlas_coordinates[16].top = 1;
            atlas_coordinates[16].width = 128;
            atlas_coordinates[16].height = 128;
            atlas_coordinates[17].left = 799;
            atlas_coordinates[17].top = 1;
            atlas_coordinates[17].width = 128;
            atlas_coordinates[17].height = 128;
            atlas_coordinates[18].left = 131;
            atlas_coordinates[18].top = 259;
            atlas_coordinates[18].width = 128;
            atlas_coordinates[18].height = 128;
            atlas_coordinates[19].left = 391;
            atlas_coordinates[19].top = 411;
            atlas_coordinates[19].width = 512;
            atlas_coordinates[19].height = 106;
            atlas_coordinates[20].left = 1;
            atlas_coordinates[20].top = 519;
            atlas_coordinates[20].width = 512;
            atlas_coordinates[20].height = 106;
            atlas_coordinates[21].left = 261;
            atlas_coordinates[21].top = 259;
            atlas_coordinates[21].width = 128;
            atlas_coordinates[21].height = 128;
            atlas_coordinates[22].left = 517;
            atlas_coordinates[22].top = 151;
            atlas_coordinates[22].width = 128;
            atlas_coordinates[22].height = 128;
            atlas_coordinates[23].left = 1;
            atlas_coordinates[23].top = 259;
            atlas_coordinates[23].width = 128;
            atlas_coordinates[23].height = 128;
            atlas_coordinates[24].left = 965;
            atlas_coordinates[24].top = 1;
            atlas_coordinates[24].width = 32;
            atlas_coordinates[24].height = 32;
            atlas_coordinates[25].left = 999;
            atlas_coordinates[25].top = 19;
            atlas_coordinates[25].width = 16;
            atlas_coordinates[25].height = 16;
            atlas_coordinates[26].left = 647;
            atlas_coordinates[26].top = 585;
            atlas_coordinates[26].width = 64;
            atlas_coordinates[26].height = 64;
            atlas_coordinates[27].left = 515;
            atlas_coordinates[27].top = 585;
            atlas_coordinates[27].width = 64;
            atlas_coordinates[27].height = 64;
            atlas_coordinates[28].left = 845;
            atlas_coordinates[28].top = 535;
            atlas_coordinates[28].width = 64;
            atlas_coordinates[28].height = 64;
            atlas_coordinates[29].left = 911;
            atlas_coordinates[29].top = 535;
            atlas_coordinates[29].width = 64;
            atlas_coordinates[29].height = 64;
            atlas_coordinates[30].left = 713;
            atlas_coordinates[30].top = 585;
            atlas_coordinates[30].width = 64;
            atlas_coordinates[30].height = 64;
            atlas_coordinates[31].left = 1;
            atlas_coordinates[31].top = 627;
            atlas_coordinates[31].width = 64;
            atlas_coordinates[31].height = 64;
            atlas_coordinates[32].left = 67;
            atlas_coordinates[32].top = 627;
            atlas_coordinates[32].width = 64;
            atlas_coordinates[32].height = 64;
            atlas_coordinates[33].left = 911;
            atlas_coordinates[33].top = 601;
            atlas_coordinates[33].width = 64;
            atlas_coordinates[33].height = 64;
            atlas_coordinates[34].left = 779;
            atlas_coordinates[34].top = 585;
            atlas_coordinates[34].width = 64;
            atlas_coordinates[34].height = 64;
            atlas_coordinates[35].left = 845;
            atlas_coordinates[35].top = 601;
            atlas_coordinates[35].width = 64;
            atlas_coordinates[35].height = 64;
            atlas_coordinates[36].left = 907;
            atlas_coordinates[36].top = 337;
            atlas_coordinates[36].width = 64;
            atlas_coordinates[36].height = 64;
            atlas_coordinates[37].left = 905;
            atlas_coordinates[37].top = 403;
            atlas_coordinates[37].width = 64;
            atlas_coordinates[37].height = 64;
            atlas_coordinates[38].left = 521;
            atlas_coordinates[38].top = 281;
            atlas_coordinates[38].width = 64;
            atlas_coordinates[38].height = 64;
            atlas_coordinates[39].left = 929;
            atlas_coordinates[39].top = 205;
            atlas_coordinates[39].width = 64;
            atlas_coordinates[39].height = 64;
            atlas_coordinates[40].left = 907;
            atlas_coordinates[40].top = 271;
            atlas_coordinates[40].width = 64;
            atlas_coordinates[40].height = 64;
            atlas_coordinates[41].left = 905;
            atlas_coordinates[41].top = 469;
            atlas_coordinates[41].width = 64;
            atlas_coordinates[41].height = 64;
            atlas_coordinates[42].left = 713;
            atlas_coordinates[42].top = 519;
            atlas_coordinates[42].width = 64;
            atlas_coordinates[42].height = 64;
            atlas_coordinates[43].left = 779;
            atlas_coordinates[43].top = 519;
            atlas_coordinates[43].width = 64;
            atlas_coordinates[43].height = 64;
            atlas_coordinates[44].left = 647;
            atlas_coordinates[44].top = 519;
            atlas_coordinates[44].width = 64;
            atlas_coordinates[44].height = 64;
            atlas_coordinates[45].left = 515;
            atlas_coordinates[45].top = 519;
            atlas_coordinates[45].width = 64;
            atlas_coordinates[45].height = 64;
            atlas_coordinates[46].left = 259;
            atlas_coordinates[46].top = 1;
            atlas_coordinates[46].width = 256;
            atlas_coordinates[46].height = 256;
            atlas_coordinates[47].left = 669;
            atlas_coordinates[47].top = 131;
            atlas_coordinates[47].width = 128;
            atlas_coordinates[47].height = 128;
            atlas_coordinates[48].left = 581;
            atlas_coordinates[48].top = 585;
            atlas_coordinates[48].width = 64;
            atlas_coordinates[48].height = 64;
            atlas_coordinates[49].left = 581;
            atlas_coordinates[49].top = 519;
            atlas_coordinates[49].width = 64;
            atlas_coordinates[49].height = 64;
        }
        /// <summary>
        /// Fills normal-map atlas entries 0 to 13 in the same left, top, width, height form. Only
        /// RenderNormalMap indexes these, after SetAtlas(true). For example, a player texture_index
        /// of 0, 1 or 2 there reads entries 6, 7 or 8, which are the three 128 by 128 cells set
        /// below.
        /// </summary>
        public void InitAtlasN() {
            atlas_coordinates_n[0].left = 397;
            atlas_coordinates_n[0].top = 133;
            atlas_coordinates_n[0].width = 64;
            atlas_coordinates_n[0].height = 64;
            atlas_coordinates_n[1].left = 331;
            atlas_coordinates_n[1].top = 133;
            atlas_coordinates_n[1].width = 64;
            atlas_coordinates_n[1].height = 64;
            atlas_coordinates_n[2].left = 265;
            atlas_coordinates_n[2].top = 131;
            atlas_coordinates_n[2].width = 64;
            atlas_coordinates_n[2].height = 64;
            atlas_coordinates_n[3].left = 199;
            atlas_coordinates_n[3].top = 131;
            atlas_coordinates_n[3].width = 64;
            atlas_coordinates_n[3].height = 64;
            atlas_coordinates_n[4].left = 67;
            atlas_coordinates_n[4].top = 197;
            atlas_coordinates_n[4].width = 64;
            atlas_coordinates_n[4].height = 64;
            atlas_coordinates_n[5].left = 1;
            atlas_coordinates_n[5].top = 197;
            atlas_coordinates_n[5].width = 64;
            atlas_coordinates_n[5].height = 64;
            atlas_coordinates_n[6].left = 261;
            atlas_coordinates_n[6].top = 1;
            atlas_coordinates_n[6].width = 128;
            atlas_coordinates_n[6].height = 128;
            atlas_coordinates_n[7].left = 1;
            atlas_coordinates_n[7].top = 1;
            atlas_coordinates_n[7].width = 128;
            atlas_coordinates_n[7].height = 128;
            atlas_coordinates_n[8].left = 131;
            atlas_coordinates_n[8].top = 1;
            atlas_coordinates_n[8].width = 128;
            atlas_coordinates_n[8].height = 128;
            atlas_coordinates_n[9].left = 391;
            atlas_coordinates_n[9].top = 1;
            atlas_coordinates_n[9].width = 64;
            atlas_coordinates_n[9].height = 64;
            atlas_coordinates_n[10].left = 133;
            atlas_coordinates_n[10].top = 131;
            atlas_coordinates_n[10].width = 64;
            atlas_coordinates_n[10].height = 64;
            atlas_coordinates_n[11].left = 391;
            atlas_coordinates_n[11].top = 67;
            atlas_coordinates_n[11].width = 64;
            atlas_coordinates_n[11].height = 64;
            atlas_coordinates_n[12].left = 1;
            atlas_coordinates_n[12].top = 131;
            atlas_coordinates_n[12].width = 64;
            atlas_coordinates_n[12].height = 64;
            atlas_coordinates_n[13].left = 67;
            atlas_coordinates_n[13].top = 131;
            atlas_coordinates_n[13].width = 64;
            atlas_coordinates_n[13].height = 64;
        }
        /// <summary>
        /// Stores the first five entries of game_manager.render_layer_script as the handles that
        /// StartDrawing and EndDrawing receive for each layer. This must run before the first Draw,
        /// or every layer call gets whatever the url fields held before.
        /// </summary>
        public void InitDrawing() {
            url_base = game_manager.render_layer_script[0];
            url_add = game_manager.render_layer_script[1];
            url_base2 = game_manager.render_layer_script[2];
            url_rr = game_manager.render_layer_script[3];
            url_top = game_manager.render_layer_script[4];
        }
        /// <summary>
        /// Any state other than GS_GAMEPLAY takes the menu path, so menus draw only the UI and
        /// borders and skip all game objects.
        /// </summary>
        public void Draw() {
            if (game_state != GameState.GS_GAMEPLAY) {
                MenuDraw();
            }
            else {
                GameplayDraw();
            }
        }
        /// <summary>
        /// All five layers are still opened and closed in the same order as during gameplay, even
        /// though the add, base2 and rr layers get nothing here.
        /// </summary>
        public void MenuDraw() {
            //base
            StartDrawing(url_base);
            // Selects the base atlas before any sprite is drawn. This matters because the atlas
            // stays selected from the last SetAtlas call.
            SetAtlas(false);
            DrawUIBack();
            DrawBorders();
            EndDrawing(url_base);
            //add
            StartDrawing(url_add);
            EndDrawing(url_add);
            //base2
            StartDrawing(url_base2);
            EndDrawing(url_base2);
            //rr
            StartDrawing(url_rr);
            EndDrawing(url_rr);
            //top
            StartDrawing(url_top);
            DrawUITop();
            EndDrawing(url_top);
        }
    /// <summary>
    /// Layer order is base, additive, middle, normal-mapped, then top. Within a layer, the call
    /// order is the order sprites are submitted. For example, rings go in before borders and items,
    /// and projectiles go in before the player and enemies.
    /// </summary>
    public void GameplayDraw() {
        //back
        StartDrawing(url_base);
        SetAtlas(false);
        DrawUIBack();
        DrawPlayerRings();
        DrawBorders();
        DrawItems();
        DrawParticles();
        EndDrawing(url_base);
        //additive
        StartDrawing(url_add);
        DrawAdditiveParticles();
        EndDrawing(url_add);
        //middle
        StartDrawing(url_base2);
        DrawProjectiles();
        DrawPlayer();
        DrawEnemies();
        EndDrawing(url_base2);
        //normal mapped!
        StartDrawing(url_rr);
        // RenderNormalMap passes texture indices meant for the normal atlas, so its tables must be
        // selected for this layer only.
        SetAtlas(true);
        RenderNormalMap();
        EndDrawing(url_rr);
        //front
        StartDrawing(url_top);
        // Switches back to the base atlas before the reticle and UI. Otherwise index 47 would be
        // looked up in the normal-map tables, which InitAtlasN fills only for entries 0 to 13.
        SetAtlas(false);
        DrawAimingReticle();
        DrawUITop();
        EndDrawing(url_top);
    }
    /// <summary>
    /// Draws three stacked sprites at the aim point: entry 47 at 0.3 scale, entry 13 at 0.2, and
    /// entry 47 again at 0.15. The loop visits every player, but the i == 0 test means only the
    /// first player's reticle is drawn, and only while that player is alive.
    /// </summary>
    void DrawAimingReticle() {
        if (aim_show_reticle) {
            for (int i = 0; i < player_manager.num_players; i++) {
                if (player_manager.player[i].alive && i == 0) {
                    Player p = player_manager.player[i];
                    Color c = p.color0;
                    // In relative mode, aim_pos is an offset added to the player position. In the
                    // other mode it is used as the position itself.
                    if (aim_relative) {
                        // Fades the reticle in as the offset grows, capped at 1. An offset of
                        // length 50 gives alpha_mod 0.5, so the three sprites get alphas 0.25, 0.2
                        // and 0.5. Any length of 100 or more gives full strength.
                        float alpha_mod = Mathf.Min(1.0f,aim_pos.magnitude * 0.01f);
                        c.a = alpha_mod * 0.5f;
                        DrawSprite(
                            p.position + aim_pos,
                            Vector2.one * 0.3f,
                            c,47);
                        // The middle and inner colours blend by the player's own pulse_out, from
                        // color0 toward color and from color toward color2. So they shift as that
                        // pulse changes.
                        c = Color.Lerp(p.color0,p.color,p.pulse_out);
                        c.a = alpha_mod * 0.4f;
                        DrawSprite(
                            p.position + aim_pos,
                            Vector2.one * 0.2f,c,13);
                        c = Color.Lerp(p.color,p.color2,p.pulse_out);
                        c.a = alpha_mod * 1.0f;
                        DrawSprite(
                            p.position + aim_pos,
                            Vector2.one * 0.15f,c,47);
                    }
                    else {
                        // With alpha_mod fixed at 1, the outer sprite keeps color0's own alpha,
                        // because c.a is not set before the first call in this branch.
                        float alpha_mod = 1.0f;
                        DrawSprite(
                            aim_pos,
                            Vector2.one * 0.3f,
                            c,47);
                        c = Color.Lerp(p.color0,p.color,p.pulse_out);
                        c.a = alpha_mod * 0.4f;
                        DrawSprite(
                            aim_pos,
                            Vector2.one * 0.2f,c,13);
                        c = Color.Lerp(p.color,p.color2,p.pulse_out);
                        c.a = alpha_mod * 1.0f;
                        DrawSprite(
                            aim_pos,
                            Vector2.one * 0.15f,c,47);
                    }

                }
            }
        }
    }
    /// <summary>
    /// Draws every alive player and every listed enemy in plain white onto the normal-mapped layer.
    /// This relies on SetAtlas(true) having been called, since the indices here refer to
    /// normal-atlas entries.
    /// </summary>
    public void RenderNormalMap() {
        
        // White leaves the normal-map texels unchanged by tint, as far as DrawSpriteRotated
        // multiplies by colour.
        Color c = Color.white;

        //draw player 
        int pi = 0;
        for (pi=0;pi<player_manager.num_players;pi++) {
            if (player_manager.player[pi].alive) {
                // The size is alpha times scale, the same as the body pass in DrawPlayer, so the
                // normal map lines up with the colour sprite. The index is offset by 6 into the
                // normal atlas.
                DrawSpriteRotated(
                    player_manager.player[pi].position,
                    player_manager.player[pi].alpha * player_manager.player[pi].scale,
                    player_manager.player[pi].rotation,
                    c,6 + player_manager.player[pi].texture_index);
            }
        }
        //draw enemies
        for (int i=0;i<enemy_manager.num_enemies;i++) {
            // sorter maps draw slot i to an index in the enemy array. Enemies are drawn in sorter
            // order with no alive check, and this order matches the passes in DrawEnemies.
            pi = enemy_manager.sorter[i];
            DrawSpriteRotated(
                enemy_manager.enemy[pi].position,
                enemy_manager.enemy[pi].alpha * enemy_manager.enemy[pi].scale,
                enemy_manager.enemy[pi].rotation,
                c,enemy_manager.enemy[pi].texture_index3);
        }
    }
    /// <summary>
    /// Draws a cooldown gauge around each alive player. A background ring, entry 14, sits at 2.5
    /// times alpha times scale. Its colour moves from the player's colour toward C_ui_bg2 as
    /// cool_down_meter rises from 0 to 1.
    /// </summary>
    void DrawPlayerRings() {
        Color c;
        for (int i=0;i<player_manager.num_players;i++) {
            if (player_manager.player[i].alive) {
                //bg ring
                c = Color.Lerp(
                    player_manager.player[i].color,
                    C_ui_bg2,
                    player_manager.player[i].cool_down_meter);
                // Ring opacity goes from 1.0 at meter 0 down to 0.5 at meter 1. For example, a
                // meter of 0.4 gives 0.5 + 0.5 × 0.6 = 0.8.
                c.a = 0.5f + 0.5f * (1.0f - player_manager.player[i].cool_down_meter);
                DrawSpriteRotated(
                    player_manager.player[i].position,
                    2.5f * player_manager.player[i].alpha * player_manager.player[i].scale,
                    player_manager.player[i].rotation,
                    c,14);
                // The foreground rings are skipped once the meter reaches 1. At that point their
                // alpha, 1 minus the meter, would be 0.
                if (player_manager.player[i].cool_down_meter < 1.0f) {
                    //fg ring
                    if (player_manager.player[i].cooling_down) {
                        c = Color.Lerp(
                            player_manager.player[i].color0,
                            C_red3,
                            player_manager.player[i].pulse_out);
                    }
                    else {
                        c = player_manager.player[i].color0;
                    }
                    c.a = 1.0f - player_manager.player[i].cool_down_meter;
                    // The foreground size shrinks linearly from 2.5 at meter 0 to 0.9 near meter
                    // 1. For example, a meter of 0.5 gives 2.5 − 0.8 = 1.7 times scale. Unlike the
                    // background ring, this size is not multiplied by alpha.
                    DrawSpriteRotated(
                        player_manager.player[i].position,
                        (2.5f - player_manager.player[i].cool_down_meter * 1.6f) * player_manager.player[i].scale,
                        player_manager.player[i].rotation,
                        c,12);
                    // A second ring, entry 14, is drawn at the same shrinking size over entry 12,
                    // with the same opacity rule as the background ring.
                    c.a = 0.5f + 0.5f * (1.0f - player_manager.player[i].cool_down_meter);
                    DrawSpriteRotated(
                        player_manager.player[i].position,
                        (2.5f - player_manager.player[i].cool_down_meter * 1.6f) * player_manager.player[i].scale,
                        player_manager.player[i].rotation,
                        c,14);
                }
            }
        }
    }
    /// <summary>
    /// Two loops, so every alive player's outline sprite, entry 23, is submitted before any
    /// player's body sprite. This keeps one player's outline from being submitted after another
    /// player's body.
    /// </summary>
    void DrawPlayer() {
        Color c;
        for (int i=0;i<player_manager.num_players;i++) {
            if (player_manager.player[i].alive) {
                // This blend uses the game-wide pulse_out field, not the player's own pulse_out
                // that the rings and reticle use.
                c = Color.Lerp(
                    player_manager.player[i].color0,
                    player_manager.player[i].color,
                    pulse_out);
                // A flash value above zero pulls the outline toward color2. For example, a flash
                // of 1 gives color2 outright.
                if (player_manager.player[i].flash > 0.0f) {
                    c = Color.Lerp(
                        c,player_manager.player[i].color2,
                        player_manager.player[i].flash);
                }
                // The outline is 0.1 larger than the body in the alpha factor, so it stays visible
                // around the body. At alpha 1 it is 1.1 times scale against 1.0 for the body.
                DrawSpriteRotated(
                    player_manager.player[i].position,
                    (player_manager.player[i].alpha + 0.1f) * player_manager.player[i].scale,
                    player_manager.player[i].rotation,
                    c,23);
            }
        }
        for (int i=0;i<player_manager.num_players;i++) {
            if (player_manager.player[i].alive) {
                c = player_manager.player[i].color2;
                DrawSpriteRotated(
                    player_manager.player[i].position,
                    player_manager.player[i].alpha * player_manager.player[i].scale,
                    player_manager.player[i].rotation,
                    c,15 + player_manager.player[i].texture_index);
            }
        }
    }
    /// <summary>
    /// Draws enemies in three passes, all in sorter order: an outline, the texture_index2 layer,
    /// then the texture_index layer. Every enemy's lower pass is submitted before any enemy's upper
    /// pass.
    /// </summary>
    void DrawEnemies() {
        Color c;
        int pi = 0;
        // The 0.05 is added to scale before alpha multiplies it, so the outline grows by 0.05 in
        // each axis at full alpha and shrinks with the enemy as alpha falls.
        Vector2 extra_scale = Vector2.one * 0.05f;
        for (int i=0;i<enemy_manager.num_enemies;i++) {
            pi = enemy_manager.sorter[i];
            if (enemy_manager.enemy[pi].shielded || enemy_manager.enemy[pi].invulnerable) {
                // Invulnerable takes priority: an invulnerable enemy gets its own color3, and an
                // enemy that is only shielded gets C_eE. Both cases use entry 11, while all other
                // enemies use entry 43 tinted with color3.
                c = enemy_manager.enemy[pi].invulnerable ? enemy_manager.enemy[pi].color3 : C_eE;
                DrawSpriteRotated(
                    enemy_manager.enemy[pi].position,
                    enemy_manager.enemy[pi].alpha * (enemy_manager.enemy[pi].scale + extra_scale),
                    enemy_manager.enemy[pi].rotation,
                    c,
                    11);
            }
            else {
                c = enemy_manager.enemy[pi].color3;
                DrawSpriteRotated(
                    enemy_manager.enemy[pi].position,
                    enemy_manager.enemy[pi].alpha * (enemy_manager.enemy[pi].scale + extra_scale),
                    enemy_manager.enemy[pi].rotation,
                    c,
                    43);
            }
        }
        for (int i=0;i<enemy_manager.num_enemies;i++) {
            pi = enemy_manager.sorter[i];
            // While flashing, the middle layer blends color toward color2 by the flash amount, and
            // the top layer blends color2 toward color3. So each layer moves one colour step up
            // during a flash.
            if (enemy_manager.enemy[pi].flash > 0.0f) {
                c = Color.Lerp(
                    enemy_manager.enemy[pi].color,enemy_manager.enemy[pi].color2,
                    enemy_manager.enemy[pi].flash);
            }
            else {
                c = enemy_manager.enemy[pi].color;
            }
            DrawSpriteRotated(
                enemy_manager.enemy[pi].position,
                enemy_manager.enemy[pi].alpha * enemy_manager.enemy[pi].scale,
                enemy_manager.enemy[pi].rotation,
                c,enemy_manager.enemy[pi].texture_index2);
        }
        for (int i=0;i<enemy_manager.num_enemies;i++) {
            pi = enemy_manager.sorter[i];
            if (enemy_manager.enemy[pi].flash > 0.0f) {
                c = Color.Lerp(
                    enemy_manager.enemy[pi].color2,enemy_manager.enemy[pi].color3,
                    enemy_manager.enemy[pi].flash);
            }
            else {
                c = enemy_manager.enemy[pi].color2;
            }
            DrawSpriteRotated(
                enemy_manager.enemy[pi].position,
                enemy_manager.enemy[pi].alpha * enemy_manager.enemy[pi].scale,
                enemy_manager.enemy[pi].rotation,
                c,enemy_manager.enemy[pi].texture_index);
        }
    }
    /// <summary>
    /// Only player projectiles are drawn, in player_sorter order. Each gets its texture_index2
    /// sprite in color in the first loop and its texture_index sprite in color2 in the second. Size
    /// is scale alone, with no alpha factor.
    /// </summary>
    void DrawProjectiles() {
        int index = 0;
        for (int i=0;i<projectile_manager.num_player_projectiles;i++) {
            index = projectile_manager.player_sorter[i];
            DrawSpriteRotated(
                projectile_manager.projectile[index].position,
                projectile_manager.projectile[index].scale,
                projectile_manager.projectile[index].rotation,
                projectile_manager.projectile[index].color,
                projectile_manager.projectile[index].texture_index2);

        }
        for (int i=0;i<projectile_manager.num_player_projectiles;i++) {
            index = projectile_manager.player_sorter[i];
            DrawSpriteRotated(
                projectile_manager.projectile[index].position,
                projectile_manager.projectile[index].scale,
                projectile_manager.projectile[index].rotation,
                projectile_manager.projectile[index].color2,
                projectile_manager.projectile[index].texture_index);
        }
    }
    /// <summary>
    /// Walks the whole pool of each of the four particle kinds, up to MAX_PARTICLES, and skips dead
    /// slots. Each pool has one texture_index shared by all its particles.
    /// </summary>
    void DrawParticles() {
        ParticleManager pm = particle_manager[(int)ParticleType.DEBRIS];
        for (int i=0;i<pm.MAX_PARTICLES;i++) {
            if (pm.particle[i].alive) {
                // DEBRIS goes through DrawSpriteCornerRotated rather than DrawSpriteRotated, as
                // DEBRIS2 does in the additive layer.
                DrawSpriteCornerRotated(
                    pm.particle[i].position,
                    pm.particle[i].scale,
                    pm.particle[i].rotation,
                    pm.particle[i].color,
                    pm.texture_index);
            }
        }
        pm = particle_manager[(int)ParticleType.STAR];
        for (int i=0;i<pm.MAX_PARTICLES;i++) {
            if (pm.particle[i].alive) {
                DrawSpriteRotated(
                    pm.particle[i].position,
                    pm.particle[i].scale,
                    pm.particle[i].rotation,
                    pm.particle[i].color,
                    pm.texture_index);
            }
        }
        pm = particle_manager[(int)ParticleType.GRADIENT];
        for (int i=0;i<pm.MAX_PARTICLES;i++) {
            if (pm.particle[i].alive) {
                DrawSpriteRotated(
                    pm.particle[i].position,
                    pm.particle[i].scale,
                    pm.particle[i].rotation,
                    pm.particle[i].color,
                    pm.texture_index);
            }
        }
        pm = particle_manager[(int)ParticleType.STREAK];
        for (int i=0;i<pm.MAX_PARTICLES;i++) {
            if (pm.particle[i].alive) {
                DrawSpriteRotated(
                    pm.particle[i].position,
                    pm.particle[i].scale,
                    pm.particle[i].rotation,
                    pm.particle[i].color,
                    pm.texture_index);
            }
        }
    }
    /// <summary>
    /// Fills the additive layer with the DEBRIS2 and DOT pools, using the same alive-slot walk as
    /// DrawParticles.
    /// </summary>
    public void DrawAdditiveParticles() {
        ParticleManager pm = particle_manager[(int)ParticleType.DEBRIS2];
        for (int i=0;i<pm.MAX_PARTICLES;i++) {
            if (pm.particle[i].alive) {
                DrawSpriteCornerRotated(
                    pm.particle[i].position,
                    pm.particle[i].scale,
                    pm.particle[i].rotation,
                    pm.particle[i].color,
                    pm.texture_index);
            }
        }
        pm = particle_manager[(int)ParticleType.DOT];
        for (int i=0;i<pm.MAX_PARTICLES;i++) {
            if (pm.particle[i].alive) {
                DrawSpriteRotated(
                    pm.particle[i].position,
                    pm.particle[i].scale,
                    pm.particle[i].rotation,
                    pm.particle[i].color,
                    pm.texture_index);
            }
        }
    }
    /// <summary>
    /// Draws each alive item twice. The bottoms use scale and texture_index, and the tops use
    /// scale2 and texture_index2. Both passes use the same colour, so the two parts always match.
    /// </summary>
    void DrawItems() {
        Color c;
        //bottoms
        for (int i = 0; i < ItemManager.MAX_ITEMS; i++) {
            if (item_manager.item[i].alive) {
                // The blend weight comes from rand_blend by item slot modulo 10, so slots 3 and 13
                // share a weight. The item's alpha then replaces whatever alpha the blend
                // produced.
                c = Color.Lerp(item_manager.item[i].color,item_manager.item[i].color2,rand_blend[i % 10]);
                c.a = item_manager.item[i].alpha;
                DrawSpriteRotated(
                    item_manager.item[i].position,
                    item_manager.item[i].scale,
                    item_manager.item[i].rotation, 
                    c, item_manager.item[i].texture_index);
            }
        }
        //tops
        for (int i = 0; i < ItemManager.MAX_ITEMS; i++) {
            if (item_manager.item[i].alive) {
                c = Color.Lerp(item_manager.item[i].color,item_manager.item[i].color2,rand_blend[i % 10]);
                c.a = item_manager.item[i].alpha;
                DrawSpriteRotated(
                    item_manager.item[i].position,
                    item_manager.item[i].scale2,
                    item_manager.item[i].rotation,
                    c, item_manager.item[i].texture_index2);
            }
        }
    }
        /// <summary>
        /// ui_manager entry 0 is drawn on the base layer, under everything else.
        /// </summary>
        void DrawUIBack() {
            ui_manager[0].Draw();
        }
        /// <summary>
        /// ui_manager entries 1 and 2 are drawn on the top layer, in that order, above the reticle.
        /// </summary>
        void DrawUITop() {
            ui_manager[1].Draw();
            ui_manager[2].Draw();
        }
        /// <summary>
        /// Draws the arena frame. It starts with optional flash gradients, then 6-wide solid lines,
        /// then 2-wide pulsing lines, then 2-wide gradient lines on the same positions. border_fade
        /// sets the alpha of every line.
        /// </summary>
        void DrawBorders() {
            Color c = Color.Lerp(C_ui_bg2,C_ui_o2,bg_flash);
            c.a = border_fade;
            // The side gradients appear only while bg_flash is positive. Their centres sit 0.375
            // of the arena width either side of SCREEN_CENTER. For an arena 800 wide, that is 300
            // left and right. Their opacity is bg_flash × 0.4, so a full flash gives 0.4.
            if (bg_flash > 0.0f) {
                DrawBoxGradientRight(
                    c,
                    SCREEN_CENTER - Vector2.right * (arena_width * 0.375f),
                    arena_width * 0.125f,
                    arena_height * 0.5f,
                    bg_flash * 0.4f);
                DrawBoxGradientLeft(
                    c,
                    SCREEN_CENTER + Vector2.right * (arena_width * 0.375f),
                    arena_width * 0.125f,
                    arena_height * 0.5f,
                    bg_flash * 0.4f);
            }
            c.a = border_fade;
            // The vertical lines sit 3 outside arena_left and arena_right and stop 6 short of top
            // and bottom. The horizontal lines run from left to right, 3 inside bottom and top.
            // This assumes arena_top lies above arena_bottom.
            DrawLineUD(c,arena_left - 3.0f, arena_bottom + 6.0f, arena_top - 6.0f, 6.0f);
            DrawLineUD(c,arena_right + 3.0f, arena_bottom + 6.0f, arena_top - 6.0f, 6.0f);
            DrawLineLR(c,arena_left, arena_right, arena_bottom + 3f, 6.0f);
            DrawLineLR(c,arena_left, arena_right, arena_top - 3f, 6.0f);
            c = Color.Lerp(C_ui_o1,C_ui_o0,pulse_out);
            c.a = border_fade;
            // The thin lines reuse the same positions but extend 2 past the sides horizontally and
            // stop 4 short vertically. The outline colour pulses between C_ui_o1 and C_ui_o0 using
            // the game-wide pulse_out.
            DrawLineUD(c,arena_left - 3.0f,arena_bottom + 4.0f,arena_top - 4.0f,2.0f);
            DrawLineUD(c,arena_right + 3.0f,arena_bottom + 4.0f,arena_top - 4.0f,2.0f);
            DrawLineLR(c,arena_left - 2.0f,arena_right + 2.0f,arena_top - 3f, 2.0f);
            DrawLineLR(c,arena_left - 2.0f,arena_right + 2.0f,arena_bottom + 3f, 2.0f);
            //gradients
            c = Color.Lerp(C_ui_o2,C_ui_o1,pulse_out);
            c.a = border_fade;
            // The gradient pass repeats the thin-line geometry with entries 8 and 9 in place of 7,
            // tinted between C_ui_o2 and C_ui_o1.
            DrawLineUDGradient(c,arena_left - 3.0f,arena_bottom + 4.0f,arena_top - 4.0f,2.0f);
            DrawLineUDGradient(c,arena_right + 3.0f,arena_bottom + 4.0f,arena_top - 4.0f,2.0f);
            DrawLineLRGradient(c,arena_left - 2.0f,arena_right + 2.0f,arena_top - 3f, 2.0f);
            DrawLineLRGradient(c,arena_left - 2.0f,arena_right + 2.0f,arena_bottom + 3f, 2.0f);
        }
        /// <summary>
        /// The x and y sizes are swapped before the quad is turned 90 degrees, so after rotation sx
        /// spans across and sy spans along. c.a is replaced by alpha_mod, so the caller's
        /// border_fade does not reach the gradient.
        /// </summary>
        public void DrawBoxGradientLeft(Color c,Vector2 v1,float sx, float sy, float alpha_mod) {
            //draw gradient
            Vector2 scaler = Vector2.right * sy + Vector2.up * sx;
            c.a = alpha_mod;
            DrawQuadRotated(
                v1,
                scaler,
                DEGREES_90,
                c,18);
        }

        /// <summary>
        /// Identical to DrawBoxGradientLeft except for the 270-degree turn, which points entry 18's
        /// gradient the opposite way.
        /// </summary>
        public void DrawBoxGradientRight(Color c,Vector2 v1,float sx, float sy, float alpha_mod) {
            //draw gradient
            Vector2 scaler = Vector2.right * sy + Vector2.up * sx;
            c.a = alpha_mod;
            DrawQuadRotated(
                v1,
                scaler,
                DEGREES_270,
                c,18);
        }
        /// <summary>
        /// Draws a horizontal line from x1 to x2 as entry 7, centred on their midpoint. For
        /// example, x1 = -400, x2 = 400, w = 6 gives pos.x 0, scale.x 6.25 and scale.y 0.046875.
        /// Abs means x1 and x2 may be given in either order.
        /// </summary>
        void DrawLineLR(Color c,float x1,float x2,float y,float w) {
            //scale sprite 128 == 1.0 -- half of our global wh as measured in 1.0 == 256
            Vector2 pos = Vector2.zero;
            pos.x = (x1 + x2) * 0.5f;
            pos.y = y;
            Vector2 scale = Vector2.zero;
            scale.x = Mathf.Abs(x1 - x2) / 128f;
            scale.y = w / 128f;
            DrawSprite(pos,scale,c,7);
        }
        /// <summary>
        /// Same geometry as DrawLineLR, drawn with entry 9.
        /// </summary>
        void DrawLineLRGradient(Color c,float x1,float x2,float y,float w) {
            //scale sprite 128 == 1.0 -- half of our global wh as measured in 1.0 == 256
            Vector2 pos = Vector2.zero;
            pos.x = (x1 + x2) * 0.5f;
            pos.y = y;
            Vector2 scale = Vector2.zero;
            scale.x = Mathf.Abs(x1 - x2) / 128f;
            scale.y = w / 128f;
            DrawSprite(pos,scale,c,9);
        }
        /// <summary>
        /// The vertical counterpart of DrawLineLR. It is centred on the midpoint of y1 and y2 at x,
        /// with the length in scale.y and the thickness in scale.x.
        /// </summary>
        void DrawLineUD(Color c,float x,float y1,float y2,float w) {
            //scale sprite 128 == 1.0 -- half of our global wh as measured in 1.0 == 256
            Vector2 pos = Vector2.zero;
            pos.y = (y1 + y2) * 0.5f;
            pos.x = x;
            Vector2 scale = Vector2.zero;
            scale.y = Mathf.Abs(y1 - y2) / 128f;
            scale.x = w / 128f;
            DrawSprite(pos,scale,c,7);
        }
        /// <summary>
        /// Same geometry as DrawLineUD, drawn with entry 8.
        /// </summary>
        void DrawLineUDGradient(Color c,float x,float y1,float y2,float w) {
            //scale sprite 128 == 1.0 -- half of our global wh as measured in 1.0 == 256
            Vector2 pos = Vector2.zero;
            pos.y = (y1 + y2) * 0.5f;
            pos.x = x;
            Vector2 scale = Vector2.zero;
            scale.y = Mathf.Abs(y1 - y2) / 128f;
            scale.x = w / 128f;
            DrawSprite(pos,scale,c,8);
        }
        /// <summary>
        /// Builds three parallel tables per atlas: the UV of the top-left corner, the UV of the
        /// bottom-right corner, and half the pixel size. Then it sets up the text data. This must
        /// run before the first SetAtlas and draw calls, since those read the arrays created here.
        /// </summary>
        public void InitAtlasUVs() {
            //init base and normal map atlases
            InitAtlas();
            
            // The tables are sized from the coordinate array's length, so any entries InitAtlas
            // does not fill keep their default values.
            int count = atlas_coordinates.Length;
            atlas_left_top_b = new Vector2[count];
            atlas_right_bottom_b = new Vector2[count];
            atlas_sprite_size_b = new Vector2[count];

            for (int i=0;i<count;i++) {
                atlas_left_top_b[i].x = ((float)atlas_coordinates[i].left / (float)atlas_width);
                // Pixel rows count down from the top while V counts up, so V is flipped. The
                // bottom edge, at top plus height, therefore gets the smaller V in right_bottom.
                atlas_left_top_b[i].y = 1.0f - ((float)atlas_coordinates[i].top / (float)atlas_height);
                atlas_right_bottom_b[i].x = (float)(atlas_coordinates[i].width + atlas_coordinates[i].left) / (float)atlas_width;
                atlas_right_bottom_b[i].y = 1.0f - (float)(atlas_coordinates[i].height + atlas_coordinates[i].top) / (float)atlas_height;
                // Half-sizes come straight from the pixels. Entry 13, at 256 by 256, gives 128 by
                // 128, and entry 19, at 512 by 106, gives 256 by 53.
                atlas_sprite_size_b[i].x = atlas_coordinates[i].width * 0.5f;
                atlas_sprite_size_b[i].y = atlas_coordinates[i].height * 0.5f;
            }

            InitAtlasN();
            count = atlas_coordinates_n.Length;
            atlas_left_top_n = new Vector2[count];
            atlas_right_bottom_n = new Vector2[count];
            atlas_sprite_size_n = new Vector2[count];
            
            for (int i=0;i<count;i++) {
                // The normal atlas divides by its own atlas_width_n and atlas_height_n, since its
                // pixel layout differs from the base atlas.
                atlas_left_top_n[i].x = ((float)atlas_coordinates_n[i].left / (float)atlas_width_n);
                atlas_left_top_n[i].y = 1.0f - ((float)atlas_coordinates_n[i].top / (float)atlas_height_n);
                atlas_right_bottom_n[i].x = (float)(atlas_coordinates_n[i].width + atlas_coordinates_n[i].left) / (float)atlas_width_n;
                atlas_right_bottom_n[i].y = 1.0f - (float)(atlas_coordinates_n[i].height + atlas_coordinates_n[i].top) / (float)atlas_height_n;
                atlas_sprite_size_n[i].x = atlas_coordinates_n[i].width * 0.5f;
                atlas_sprite_size_n[i].y = atlas_coordinates_n[i].height * 0.5f;
            }
            // Text setup runs after both atlases, as the last step of this method.
            InitCharInfo();
            InitTextUVs();
        }
        /// <summary>
        /// Points the three active tables at either the normal or the base set. Arrays are
        /// references, so nothing is copied. Every sprite call until the next SetAtlas reads the
        /// chosen set.
        /// </summary>
        public void SetAtlas(bool normal) {
            if (normal) {
                atlas_left_top = atlas_left_top_n;
                atlas_right_bottom = atlas_right_bottom_n;
                atlas_sprite_size = atlas_sprite_size_n;
            }
            else {
                atlas_left_top = atlas_left_top_b;
                atlas_right_bottom = atlas_right_bottom_b;
                atlas_sprite_size = atlas_sprite_size_b;
            }
        }
    };
};
