/*
 * Shows queued achievement images one at a time as a square toast that slides up from below the
 * screen, holds, and slides back down. Update dequeues the next item only when nothing is showing,
 * then drives an eased 0 to 1 progress value between the offscreen and onscreen points. Draw
 * renders the current item's texture or sprite frame at the resulting rectangle.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectRoo
{
    public class AchievementToast : DrawableGameComponent
    {
        private TimeSpan toastTime = new TimeSpan(0, 0, 2);
        private Queue<AchievmentItem> achievements = new Queue<AchievmentItem>();
        private Vector2 offscreen;
        private Vector2 onscreen;
        private Vector2 p;
        /// <summary>
        /// Set to 1 while sliding in and holding, and 0 while sliding out or idle.
        /// </summary>
        private float direction;
        private float amount;
        /// <summary>
        /// Hold time once fully shown; being zero with direction 0 marks the toast as idle and
        /// ready for the next item.
        /// </summary>
        private TimeSpan currentTime;
        private SpriteBatch sp;
        private SpriteRender sr;
        private Rectangle targetRect;
        private AchievmentItem current;
        internal struct AchievmentItem
        {
            internal Texture2D tex;
            internal SpriteFrame frame;
        }
        public AchievementToast(Game game) : base(game)
        {
            // The largest draw order makes the toast draw after the other components.
            DrawOrder = int.MaxValue;
        }
        public override void Initialize()
        {
            base.Initialize();
            // A square one sixth of the viewport height: a viewport 1080 high gives 180 by 180.
            targetRect = new Rectangle(0, 0, GraphicsDevice.Viewport.Height / 6, GraphicsDevice.Viewport.Height / 6);
            // Both points are horizontally centred: 1920 wide gives 960 - 90 = 870; offscreen Y is
            // 1260 and onscreen Y is 1080 - 180 - 18 = 882.
            offscreen.Y = GraphicsDevice.Viewport.Height + targetRect.Height;
            onscreen.X = offscreen.X = (GraphicsDevice.Viewport.Width / 2) - (targetRect.Width / 2);
            onscreen.Y = GraphicsDevice.Viewport.Height - targetRect.Height - (targetRect.Height/10);
            sp = new SpriteBatch(GraphicsDevice);
            sr = new SpriteRender(sp);
            
        }
        protected override void LoadContent()
        {
            base.LoadContent();
            
            
        }
        public override void Update(GameTime gameTime)
        {
            if (this.achievements.Count > 0 && direction != 1 && currentTime == TimeSpan.Zero)
            {
                direction = 1;
                current = this.achievements.Dequeue();
            }
            // The last item stays in current after sliding out, so it keeps being positioned at
            // the offscreen point.
            if (current.frame != null || current.tex != null)
            {
                p = Vector2.SmoothStep(offscreen, onscreen, amount);
                targetRect.X = (int) p.X;
                targetRect.Y = (int)p.Y;
                if (amount <= 1 && direction == 1)
                {
                    // Progress grows by elapsed seconds, so each slide takes one second.
                    amount += ((float)gameTime.ElapsedGameTime.TotalMilliseconds * 0.001f);
                    amount = Math.Min(1f, amount);
                    if (amount == 1)
                    {
                        // The hold timer runs only at full progress; after more than two seconds
                        // the toast starts sliding out.
                        currentTime += gameTime.ElapsedGameTime;
                        if (currentTime.TotalSeconds > toastTime.TotalSeconds)
                        {
                            direction = 0;
                        }
                    }
                }
             
                if (amount > 0 && direction == 0)
                {
                    amount -= ((float)gameTime.ElapsedGameTime.TotalMilliseconds * 0.001f);
                    amount = Math.Max(0, amount);
                    if (amount == 0)
                    {
                        // Resetting the timer at zero progress lets Update dequeue the next item.
                        currentTime = TimeSpan.Zero;
                    }
                }
            }
            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime)
        {
            sp.Begin();
            if (current.tex != null)
            {
                sp.Draw(current.tex, targetRect, null, Color.White);
            }
            if (current.frame != null)
            {
                sr.Draw(current.frame, targetRect, Color.White);
            }
            sp.End();
            base.Draw(gameTime);
        }
        public void EnqueueAchievement(Texture2D texture = null, SpriteFrame spriteFrame = null)
        {
            if (texture == null && spriteFrame == null)
            {
                return;
            }
            this.achievements.Enqueue(new AchievmentItem()
            {
                tex = texture,
                frame = spriteFrame
            });
        }
    }
}
