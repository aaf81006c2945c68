/*
 * Keeps a fixed pool of item slots (bombs, extra lives and score multipliers) and runs their life
 * cycle. ItemManager builds every Item once in its constructor; CreateItem writes into the slot
 * held in next_item, and FindNextItem then picks the next slot to use. Each frame
 * ItemManager.Update drives every live item's own Update, its player collision and, for moving
 * items, border collision. Item.Destroy is the single removal path that keeps the manager's
 * num_items count correct, and it applies the item's reward only when given a player index. Bombs
 * and multipliers count down a timer, fade out, then expire on their own.
 */
using UnityEngine;
namespace Ralvelia
{
    public class ItemManager
    {
        /// <summary>
        /// Used both to size the array and to bound every loop, so it must not change after a
        /// manager is built or indexing will run past the array.
        /// </summary>
        public static int MAX_ITEMS = 20;
        /// <summary>
        /// Count of live items, raised in CreateItem and lowered in Item.Destroy; FindNextItem
        /// compares it with MAX_ITEMS to decide between searching for a free slot and overwriting.
        /// </summary>
        public int num_items;
        /// <summary>
        /// Slot the next CreateItem writes into; starts at 0 and is moved on by FindNextItem after
        /// every creation.
        /// </summary>
        public int next_item;
        public Item[] item;
        public RGame game;

        public ItemManager(RGame g)
        {
            game = g;

            // Every slot gets an Item up front, so later code never meets a null entry and only
            // toggles alive.
            item = new Item[MAX_ITEMS];
            for (int n = 0; n < MAX_ITEMS; n++)
            {
                item[n] = new Item(game);
            }
        }

        public void DestroyAll()
        {
            // Destroys all items 
            for (int n = 0; n < MAX_ITEMS; n++)
            {
                if (item[n].alive)
                {
                    // Passing -1 removes each item without applying any player reward, and Destroy
                    // lowers num_items for each live one.
                    item[n].Destroy(-1);
                }
            }
            // Destroy already brought the count down to zero here; the reset keeps the count
            // consistent whatever its earlier value.
            num_items = 0;
        }

        public void DestroyAllClear()
        {
            // Destroys all items with no explosion
            for (int n = 0; n < MAX_ITEMS; n++)
            {
                // Setting alive directly skips Destroy's effects and its num_items decrement,
                // which is why the count is reset just below.
                item[n].alive = false;
            }
            num_items = 0;
        }

        public void DestroyType(ItemType it, int p)
        {
            for (int n = 0; n < MAX_ITEMS; n++)
            {
                if (item[n].alive && item[n].type == it)
                {
                    // p is handed to Destroy, so a value of -1 removes the items silently and a
                    // player index applies each item's reward as if collected.
                    item[n].Destroy(p);
                }
            }
        }

        public int CreateItem(Vector2 pos, ItemType it)
        {
            // Clears whatever occupies the slot first so num_items stays right when a live item is
            // overwritten: Destroy lowers the count and the increment below restores it.
            item[next_item].Destroy(-1);
            item[next_item].Create(pos, next_item, it);
            num_items++;

            // The slot is saved before FindNextItem moves next_item, so the caller gets the index
            // the new item really occupies.
            int s = next_item;
            FindNextItem();
            return s;
        }

        public void FindNextItem()
        {
            // Finds next free item slot
            if (num_items < MAX_ITEMS)
            {
                // The scan starts at offset 0, so next_item itself is checked first and the search
                // wraps past the end. Example: next_item 18, slots 18 and 19 live, slot 0 free
                // gives (18 + 2) % 20 = 0.
                for (int n = 0; n < MAX_ITEMS; n++)
                {
                    if (!item[(next_item + n) % MAX_ITEMS].alive)
                    {
                        next_item = (next_item + n) % MAX_ITEMS;
                        return;
                    }
                }
            }
            else
            {
                // Overwrite oldest item
                next_item = (next_item + 1) % MAX_ITEMS;
            }
        }

        public void Update()
        {
            for (int n = 0; n < MAX_ITEMS; n++)
            {
                if (item[n].alive)
                {
                    // Item.Update can remove the item, but CollideWithPlayers checks alive itself,
                    // so a just-expired item cannot be collected.
                    item[n].Update();
                    item[n].CollideWithPlayers();
                    // Items are created with zero speed, so only items whose speed was set
                    // elsewhere take the border check.
                    if (item[n].speed > 0.001f)
                    {
                        item[n].CollideWithBorders(false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns 1 as soon as any live item of the type exists and 0 otherwise; it reports
        /// presence, not a count.
        /// </summary>
        public int CurrentPowerups(ItemType it)
        {
            for (int n = 0; n < MAX_ITEMS; n++)
            {
                if (item[n].alive && item[n].type == it)
                {
                    return 1;
                }
            }
            return 0;
        }

        public bool DetonateBomb(int p_num)
        {
            int item_index = -1;
            // The ordering key is timer plus 1 for a bomb still in its normal phase and timer
            // alone once it is fading, because a normal bomb still has the full fade second ahead
            // of it. Example: a normal bomb at 0.5 scores 1.5, a fading one at 0.8 scores 0.8, so
            // the fading one is chosen.
            float item_timer = 0f;

            for (int n = 0; n < MAX_ITEMS; n++)
            {
                if (item[n].alive && item[n].type == ItemType.BOMB)
                {
                    if (item_index < 0)
                    {
                        item_index = n;
                        item_timer = item[n].timer + (item[n].fade_die ? 0.0f : 1f);
                    }
                    else if (item[n].timer + (item[n].fade_die ? 0.0f : 1f) < item_timer)
                    {
                        // The strict less-than keeps the lowest slot index when two bombs tie.
                        item_index = n;
                        item_timer = item[n].timer + (item[n].fade_die ? 0.0f : 1f);
                    }
                }
            }

            if (item_index > -1)
            {
                // p_num indexes the player array directly, so it must be a valid player index.
                Player p = game.player_manager.player[p_num];

                // These bursts come from the player's position and colours; the bomb's own
                // explosion follows from Destroy at the bomb's position.
                game.particle_manager[(int)ParticleType.GRADIENT].CreateGradientDebris(p.position, 70, 1.5f, 3f, p.color, p.color0, -0.01f, -0.008f, 0.12f, 0.2f, 0.3f, -0.001f, 0.001f, 20.0f);
                game.particle_manager[(int)ParticleType.DOT].CreateDotExplosionFriction(p.position, 100, 11.5f, 12.5f, p.color, p.color0, -0.012f, -0.01f, 0.04f);
                game.particle_manager[(int)ParticleType.DOT].CreateDotExplosionOffset(p.position, 150, 0f, 1.5f, p.color, p.color0, -0.012f, -0.01f, 180f);
                game.particle_manager[(int)ParticleType.STREAK].CreateStreakExplosionOffset(p.position, 150, 1f, 4.5f, p.color, p.color0, -0.012f, -0.008f, Vector2.right * 0.2f + Vector2.up * 0.5f, 180f);

                // A player index here takes Destroy's reward path, so the bomb explodes with this
                // player's upgrades counted.
                item[item_index].Destroy(p_num);

                // Same cool-down reset that collecting a bomb by touch applies in
                // CollideWithPlayers.
                p.cool_down_meter = 1.0f;
                p.cooling_down = false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same soonest-to-expire choice as DetonateBomb but only emits two particles at
        /// that bomb, so it marks which bomb a detonation would hit without changing any state.
        /// </summary>
        public bool HighlightBomb(float refire)
        {
            int item_index = -1;
            float item_timer = 0f;

            for (int n = 0; n < MAX_ITEMS; n++)
            {
                if (item[n].alive && item[n].type == ItemType.BOMB)
                {
                    if (item_index < 0)
                    {
                        item_index = n;
                        item_timer = item[n].timer + (item[n].fade_die ? 0.0f : 1f);
                    }
                    else if (item[n].timer + (item[n].fade_die ? 0.0f : 1f) < item_timer)
                    {
                        item_index = n;
                        item_timer = item[n].timer + (item[n].fade_die ? 0.0f : 1f);
                    }
                }
            }

            if (item_index > -1)
            {
                // refire is added to the last argument of the debris call; nothing else about the
                // bomb is touched.
                game.particle_manager[(int)ParticleType.GRADIENT].CreateGradientDebris(item[item_index].position, 2, 0f, 0.5f, item[item_index].color2, item[item_index].color, -0.01f, -0.008f, 0.12f, 0.2f, 0.3f, -0.001f, 0.001f, 20.0f + refire);
                return true;
            }

            return false;
        }
    }

    public class Item : EntityBase
    {
        public int item_num;
        /// <summary>
        /// Both start at -1; Create resets attract_player to -1 on every reuse of the slot.
        /// </summary>
        public int attract_player = -1, button_id = -1;
        public int texture_index, texture_index2, texture_index3;
        public float alpha;
        public Color color, color2, color3, color4;
        public Vector2 scale, scale2;
        public float pulse, pulse_out;
        public float fade_speed;
        /// <summary>
        /// For bombs and multipliers this counts down from 3, and after the switch to fading it
        /// counts down from 1 while also serving as alpha.
        /// </summary>
        public float timer;
        public ItemType type;
        /// <summary>
        /// False during the normal phase; true once the timer first runs out, after which the next
        /// run-out removes the item.
        /// </summary>
        public bool fade_die;
        public bool alternate;
        public int flicker;
        public float accel;
        /// <summary>
        /// Gathers FRAMETIME_RATIO each frame; once above 0.5 the item emits its trail particles
        /// and this resets to 0.
        /// </summary>
        public float frame_effect;

        public Item(RGame g)
        {
            game = g;
        }

        public void Destroy(int p)
        {
            // A dead item is ignored, so repeated calls cannot lower num_items twice.
            if (alive)
            {
                // Only a real player index applies the item's effect; -1 means the item expires or
                // is cleared with no reward.
                if (p > -1)
                {
                    switch (type)
                    {
                        case ItemType.BOMB:
                            game.audio.PlayCuePos(4, position);
                            game.AddBombDetonate();
                            // With this upgrade flag the bomb gets denser bursts and larger
                            // explosion arguments (390 and 570 instead of 290 and 470) for the
                            // same BombKill call.
                            if (game.player_manager.player[p].upgrades[6])
                            {
                                game.particle_manager[(int)ParticleType.STAR].CreateStreakExplosion(position, 80, 5f, 8f, color, color2, -0.012f, -0.01f, Vector2.right * 0.15f + Vector2.up * 0.6f);
                                game.particle_manager[(int)ParticleType.STREAK].CreateStreakExplosion(position, 80, 2f, 6f, color, color2, -0.012f, -0.008f, Vector2.right * 0.2f + Vector2.up * 0.5f);
                                game.particle_manager[(int)ParticleType.STREAK].CreateStreakExplosionOffset(position, 200, 1f, 4f, color, color2, -0.012f, -0.008f, Vector2.right * 0.2f + Vector2.up * 0.5f, 350.0f);
                                game.particle_manager[(int)ParticleType.DOT].CreateDotExplosion(position, 80, 0.5f, 4f, color, color2, -0.012f, -0.008f);
                                game.particle_manager[(int)ParticleType.DOT].CreateDotExplosionFriction(position, 120, 18f, 19f, color, color2, -0.013f, -0.011f, 0.037f);
                                game.particle_manager[(int)ParticleType.DOT].CreateDotExplosionOffset(position, 200, 0f, 2f, color, color2, -0.012f, -0.008f, 350f);

                                game.BombKill(game.CreateExplosion(position, 390f, 570f, 8.0f, true));
                            }
                            else
                            {
                                game.particle_manager[(int)ParticleType.STAR].CreateStreakExplosion(position, 80, 4f, 7f, color, color2, -0.012f, -0.01f, Vector2.right * 0.15f + Vector2.up * 0.6f);
                                game.particle_manager[(int)ParticleType.STREAK].CreateStreakExplosion(position, 80, 2f, 5f, color, color2, -0.012f, -0.008f, Vector2.right * 0.2f + Vector2.up * 0.5f);
                                game.particle_manager[(int)ParticleType.STREAK].CreateStreakExplosionOffset(position, 150, 1f, 4f, color, color2, -0.012f, -0.008f, Vector2.right * 0.2f + Vector2.up * 0.5f, 250.0f);
                                game.particle_manager[(int)ParticleType.DOT].CreateDotExplosion(position, 80, 0.5f, 3f, color, color2, -0.012f, -0.008f);
                                game.particle_manager[(int)ParticleType.DOT].CreateDotExplosionFriction(position, 120, 16f, 17f, color, color2, -0.013f, -0.011f, 0.04f);
                                game.particle_manager[(int)ParticleType.DOT].CreateDotExplosionOffset(position, 150, 0f, 2f, color, color2, -0.012f, -0.008f, 250f);

                                game.BombKill(game.CreateExplosion(position, 290f, 470f, 8.0f, true));
                            }
                            break;

                        case ItemType.EXTRA:
                            game.audio.PlayCuePos(1, position);

                            game.particle_manager[(int)ParticleType.DEBRIS].CreateDebrisRotating(position, 15, -0.12f, 0.12f, color, color2, 0f, 0.2f, 0f, 0.01f, 0.8f, 1.3f, 1f);
                            game.particle_manager[(int)ParticleType.DEBRIS2].CreateDebrisRotating(position, 15, -0.1f, 0.1f, color, color2, 0f, 0.2f, 0f, 0.01f, 0.8f, 1.4f, 1f);
                            game.particle_manager[(int)ParticleType.DEBRIS2].CreateDebrisRotating(position, 15, -0.1f, 0.1f, color, color2, 0.15f, 0.2f, -0.001f, 0.001f, 0.5f, 0.8f, 1f);

                            game.particle_manager[(int)ParticleType.DOT].CreateDotExplosionOffset(position, 120, 2.2f, 2.3f, color, color2, -0.013f, -0.01f, 15f);
                            game.particle_manager[(int)ParticleType.DOT].CreateDotExplosionOffset(position, 80, 2f, 2.5f, color, color2, -0.015f, -0.01f, 15f);

                            game.AddExtraLife(   );
                            break;

                        case ItemType.MULTIPLIER:
                            game.audio.PlayCuePos(21, position);
                            game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 10.0f, 10.0f, 25, Mathf.PI * 0.25f, 1.0f, 7.0f, color, color2, -0.012f, -0.008f, 0.2f, 0.6f, 0.9f);
                            game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 10.0f, 10.0f, 25, Mathf.PI * -0.25f, 1.0f, 7.0f, color, color2, -0.012f, -0.008f, 0.2f, 0.6f, 0.9f);
                            game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 10.0f, 10.0f, 25, Mathf.PI * 0.75f, 1.0f, 7.0f, color, color2, -0.012f, -0.008f, 0.2f, 0.6f, 0.9f);
                            game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 10.0f, 10.0f, 25, Mathf.PI * -0.75f, 1.0f, 7.0f, color, color2, -0.012f, -0.008f, 0.2f, 0.6f, 0.9f);
                            
                            game.particle_manager[(int)ParticleType.DOT].CreateDotExplosion(position, 80, 0f, 1.5f, color, color2, -0.015f, -0.01f);
                            // The multiplier added is 2 when challenge is negative and 10
                            // otherwise.
                            game.AddScoreMultiplier(game.challenge < 0 ? 2 : 10);
                            break;
                    }
                }

                // Lowers the count on the game's shared item manager, so items are expected to
                // live in that manager's pool.
                game.item_manager.num_items--;
                alive = false;
            }
        }

        public void Create(Vector2 pos, int i_num, ItemType it)
        {
            // Every field the item relies on is set here because slots are reused and would
            // otherwise keep values from the previous item.
            position = pos;
            item_num = i_num;
            entity_num = item_num;
            size = 10f;
            scale.x = scale.y = 0.3f;
            scale2.x = scale2.y = 0.3f;
            alpha = 0.0f;
            timer = 0f;
            type = it;
            rotation = 0.0f;
            alive = true;
            fade_die = false;
            // Gives a value from 0 to 4 based on the slot index.
            flicker = item_num % 5;
            alternate = false;
            fade_speed = 2.0f;
            pulse_out = 0f;
            attract_player = -1;

            speed = 0f;
            accel = 0f;
            // New items start still, so ItemManager.Update skips their border check until
            // something sets a speed.
            movement = direction = Vector2.zero;

            switch (type)
            {
                case ItemType.BOMB:
                    texture_index = 10;
                    texture_index2 = 47;
                    scale.x = scale.y = 0.2f;
                    scale2.x = scale2.y = 0.45f;
                    size = 20f;
                    color = game.C_p1;
                    color2 = game.C_p2;
                    color3 = game.C_p1;
                    color4 = game.C_p2;
                    // Three timer units of normal life; at 0.2 per unit of FRAMETIME the bomb
                    // lasts until 15 units of FRAMETIME have passed, then fades for 5 more.
                    timer = 3f;
                    // Sets a starting phase in [0, 2π) from the slot number. Example: slot 7 gives
                    // 7 − 6.283 ≈ 0.717.
                    pulse = (float)item_num % (2f * Mathf.PI);

                    game.particle_manager[(int)ParticleType.DOT].CreateDotExplosion(position, 60, 1f, 2f, color, color2, -0.015f, -0.01f);
                    game.particle_manager[(int)ParticleType.STAR].CreateStreakExplosion(position, 60, 2f, 3f, color, color2, -0.015f, -0.01f, Vector2.right * 0.15f + Vector2.up * 0.6f);

                    game.audio.PlayCuePos(2, position);
                    break;

                case ItemType.EXTRA:

                    texture_index = 12;
                    texture_index2 = 13;

                    scale.x = scale.y = 0.35f;
                    scale2.x = scale2.y = 0.3f;
                    size = 20f;
                    color = game.C_p1;
                    color2 = game.C_p2;
                    // Extra lives keep timer 0 and Update's EXTRA case has no countdown, so they
                    // never expire on their own.
                    color3 = game.C_p3;
                    color4 = game.C_p4;
                    pulse = (float)item_num % (2f * Mathf.PI);

                    game.particle_manager[(int)ParticleType.DEBRIS2].CreateDebrisRotating(position, 8, -0.1f, 0.1f, color, color2, 0.15f, 0.2f, 0.005f, 0.009f, 0.8f, 1.2f, 1f);
                    game.audio.PlayCuePos(0, position);
                    break;

                case ItemType.MULTIPLIER:

                    texture_index = 24;
                    texture_index2 = 24;

                    scale.x = scale.y = 1.5f;
                    scale2.x = scale2.y = 1.2f;
                    size = 20f;
                    color = game.C_s1;
                    color2 = game.C_s3;
                    color3 = game.C_s2;
                    color4 = game.C_s4;
                    timer = 3f;
                    pulse = (float)item_num % (2f * Mathf.PI);

                    game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 5.0f, 5.0f, 15, Mathf.PI * 0.25f, 1.0f, 5.0f, color, color2, -0.012f, -0.008f, 0.2f, 0.4f, 0.7f);
                    game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 5.0f, 5.0f, 15, Mathf.PI * -0.25f, 1.0f, 5.0f, color, color2, -0.012f, -0.008f, 0.2f, 0.4f, 0.7f);
                    game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 5.0f, 5.0f, 15, Mathf.PI * 0.75f, 1.0f, 5.0f, color, color2, -0.012f, -0.008f, 0.2f, 0.4f, 0.7f);
                    game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 5.0f, 5.0f, 15, Mathf.PI * -0.75f, 1.0f, 5.0f, color, color2, -0.012f, -0.008f, 0.2f, 0.4f, 0.7f);
                    game.audio.PlayCuePos(19, position);
                    break;
            }
        }

        public void Update()
        {
            if (!fade_die)
            {
                if (alpha < 1f)
                {
                    // Fades in only during the normal phase; with fade_speed 2 alpha reaches 1
                    // once the accumulated FRAMETIME reaches 0.5.
                    alpha = Mathf.Min(1f, alpha + RGame.FRAMETIME * fade_speed);
                }
            }

            frame_effect += RGame.FRAMETIME_RATIO;

            switch (type)
            {
                case ItemType.BOMB:
                    // The same countdown runs in both phases; after the phase switch timer
                    // restarts at 1.
                    timer -= RGame.FRAMETIME * 0.2f;
                    if (fade_die)
                    {
                        // While fading, alpha tracks the timer, so the bomb fades from 1 to 0 over
                        // the final phase.
                        this.alpha = timer;

                        if (frame_effect > 0.5f)
                        {
                            // Particle speed is 7 − 3·alpha, so it rises from 4 to 7 as the bomb
                            // fades. This check runs before the reset at the end of the case, so
                            // on an emitting frame both this burst and the regular trail appear.
                            game.particle_manager[(int)ParticleType.STAR].CreateStreakExplosion(position, 2, 2.5f, 7f - alpha * 3f, color, color2, -0.015f, -0.01f, Vector2.right * 0.15f + Vector2.up * 0.4f);
                        }
                    }
                    if (timer < 0f)
                    {
                        if (!fade_die)
                        {
                            // The first run-out only starts the fade and refills the timer to 1;
                            // removal waits for the second run-out.
                            fade_die = true;
                            timer = 1f;
                        }
                        else
                        {
                            // Removes the bomb with no reward; the rest of the case still runs
                            // this frame, so trail particles can appear at its last position.
                            Destroy(-1);
                            game.audio.PlayCuePos(3, position);
                        }
                    }
                    // Regular trail emission, also done while fading.
                    if (frame_effect > 0.5f)
                    {
                        frame_effect = 0f;

                        game.particle_manager[(int)ParticleType.STAR].CreateStreakExplosion(position, 1, 1f, 2f, color, color2, -0.015f, -0.01f, Vector2.right * 0.15f + Vector2.up * 0.4f);
                        game.particle_manager[(int)ParticleType.DOT].CreateDotExplosion(position, 1, 0f, 0.8f, color, color2, -0.015f, -0.01f);
                        game.particle_manager[(int)ParticleType.DOT].CreateDotExplosionOffset(position, 1, 0.1f, 0.5f, color, color2, -0.015f, -0.01f, 15f);
                    }
                    break;

                case ItemType.EXTRA:
                    if (frame_effect > 0.5f)
                    {
                        frame_effect = 0f;
                        game.particle_manager[(int)ParticleType.DEBRIS].CreateDebrisRotating(position, 1, -0.08f, 0.08f, color, color2, 0.15f, 0.2f, -0.002f, 0.002f, 1f, 1.5f, 1f);
                        game.particle_manager[(int)ParticleType.DEBRIS2].CreateDebrisRotating(position, 1, -0.06f, 0.06f, color, color2, 0.16f, 0.19f, -0.002f, 0.002f, 2f, 2.5f, 1f);
                    }
                    break;

                case ItemType.MULTIPLIER:
                    
                    // Multipliers use the bomb's countdown and two-phase life, with their own
                    // expiry sound.
                    timer -= RGame.FRAMETIME * 0.2f;
                    if (fade_die)
                    {
                        this.alpha = timer;

                        if (frame_effect > 0.5f)
                        {
                            // alternate picks one diagonal pair per emission: the 0.25π and −0.25π
                            // directions or the 0.75π and −0.75π ones.
                            if (alternate)
                            {
                                game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 5f, 5f, 1, Mathf.PI * 0.25f, 2.5f, 7f - alpha * 3f, color, color2, -0.012f, -0.008f, 0.2f, 0.4f, 0.6f);
                                game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 5f, 5f, 1, Mathf.PI * -0.25f, 2.5f, 7f - alpha * 3f, color, color2, -0.012f, -0.008f, 0.2f, 0.4f, 0.6f);
                            }
                            else
                            {
                                game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 5f, 5f, 1, Mathf.PI * 0.75f, 2.5f, 7f - alpha * 3f, color, color2, -0.012f, -0.008f, 0.2f, 0.4f, 0.6f);
                                game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 5f, 5f, 1, Mathf.PI * -0.75f, 2.5f, 7f - alpha * 3f, color, color2, -0.012f, -0.008f, 0.2f, 0.4f, 0.6f);
                            }
                        }
                    }

                    if (frame_effect > 0.5f)
                    {
                        frame_effect = 0f;

                        if (alternate)
                        {
                            game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 5f, 5f, 1, Mathf.PI * 0.25f, 1.0f, 2.5f, color, color2, -0.012f, -0.01f, 0.2f, 0.4f, 0.5f);
                            game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 5f, 5f, 1, Mathf.PI * -0.25f, 1.0f, 2.5f, color, color2, -0.012f, -0.01f, 0.2f, 0.4f, 0.5f);
                            game.particle_manager[(int)ParticleType.DOT].CreateDotExplosion(position, 1, 0.2f, 0.8f, color, color2, -0.015f, -0.01f);
                        }
                        else
                        {
                            game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 5f, 5f, 1, Mathf.PI * 0.75f, 1.0f, 2.5f, color, color2, -0.012f, -0.01f, 0.2f, 0.4f, 0.5f);
                            game.particle_manager[(int)ParticleType.STREAK].CreateDirectionalStreaks(position, 5f, 5f, 1, Mathf.PI * -0.75f, 1.0f, 2.5f, color, color2, -0.012f, -0.01f, 0.2f, 0.4f, 0.5f);
                        }

                        // Flipped only on emitting frames, so the pairs take turns emission by
                        // emission, not frame by frame.
                        alternate = !alternate;
                    }
                    if (timer < 0f)
                    {
                        if (!fade_die)
                        {
                            fade_die = true;
                            timer = 1f;
                        }
                        else
                        {
                            // Expiry removal without reward, as for bombs, followed by the
                            // multiplier's expiry sound.
                            Destroy(-1);
                            game.audio.PlayCuePos(20, position);
                        }
                    }
                    break;
            }
        }

        public void CollideWithPlayers()
        {
            float distSQ, sizes;
            Vector2 pd = Vector2.zero;

            for (int n = 0; n < PlayerManager.MAX_PLAYERS; n++)
            {
                // alive is rechecked for each player because an earlier player in this loop may
                // already have collected the item.
                if (alive && game.player_manager.player[n].alive)
                {
                    pd = game.player_manager.player[n].position - position;
                    distSQ = pd.SqrMagnitude();
                    // Player radius counts 1.5 times its size for pickups.
                    sizes = (game.player_manager.player[n].size * 1.5f);

                    // Compares squared distances to avoid a square root. Example: item size 20,
                    // player size 10 gives 20 + 15 = 35, so any squared distance under 1225
                    // (distance under 35) collects.
                    if (distSQ < (size + sizes) * (size + sizes))
                    {
                        switch (type)
                        {
                            case ItemType.BOMB:
                                // Destroy runs first with this player's index so the explosion
                                // uses the player's upgrades, then the player's cool-down is
                                // reset.
                                Destroy(n);
                                game.player_manager.player[n].cool_down_meter = 1.0f;
                                game.player_manager.player[n].cooling_down = false;
                                break;
                            case ItemType.EXTRA:
                                Destroy(n);
                                // Collecting an extra life also calls the player's ResetInvuln.
                                game.player_manager.player[n].ResetInvuln();
                                break;
                            case ItemType.MULTIPLIER:
                                Destroy(n);
                                break;
                        }
                    }
                }
            }
        }
    }
}
