/*
 * Loads a Spine skeleton from an atlas and a JSON file under the content root, plays named
 * animations on it and draws it with the game's skeleton renderer. Each running animation has its
 * own AnimationState, keyed by name. Update advances every registered state by the elapsed seconds
 * and applies it to the skeleton, then drops the names queued by StopAnimaton. LoadContent(string,
 * float) has to run before SetSkin, RunAnimation, SetXY, Update or Draw, because they all use the
 * skeleton it creates.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Spine;
using System.Linq;

namespace ProjectRoo
{
	public class BaseSprite : GameObject
	{
		private Skeleton skeleton;
        /// <summary>
        /// Removal is deferred to the end of Update, so the dictionary is not changed while its
        /// states are being advanced.
        /// </summary>
        private Queue<string> pendingRemovals = new Queue<string>();
        /// <summary>
        /// A key being present is what AnimationPlaying reports, and it also stops a second
        /// RunAnimation call with the same name.
        /// </summary>
        private Dictionary<string, AnimationState> animationToRun = new Dictionary<string, AnimationState> ();
        private SkeletonBounds bounds = new SkeletonBounds();

	    public SkeletonBounds Bounds
	    {
	        get { return bounds; }
	    }
        
        protected Skeleton Skeleton
		{
			get
			{
				return skeleton;
			}
		}

		public int X;
		public int Y;

	    public BaseSprite (RooGame baseGame) : base(baseGame)
	    {
	        
	    }

		public override void LoadContent ()
		{
			
		}

		/// <summary>
		/// Paths take the form "&lt;root&gt;/&lt;name&gt;.atlas" and
		/// "&lt;root&gt;/&lt;name&gt;.json", and scale multiplies the skeleton coordinates (the
		/// default 0.25 gives quarter size). World transform and bounds are computed here, so
		/// Bounds is valid before the first Update.
		/// </summary>
		public void LoadContent(string name, float scale = 0.25f)
		{
			var spineAtlas = new Atlas(string.Format("{0}/{1}.atlas", Game.Content.RootDirectory, name), new XnaTextureLoader(Game.GraphicsDevice, Game.Content));
			var json = new SkeletonJson(spineAtlas);
			json.Scale = scale;
			skeleton = new Skeleton(json.ReadSkeletonData(string.Format("{0}/{1}.json", Game.Content.RootDirectory, name)));
			skeleton.UpdateWorldTransform();
            bounds.Update(skeleton, true);
        }

		public override void UnloadContent ()
		{
			
		}

		public void SetSkin(string name)
		{
		    if (skeleton.Skin == null || skeleton.Skin.Name != name)
                skeleton.SetSkin(name);
		}

        public bool AnimationPlaying(string name)
        {
            return animationToRun.ContainsKey(name);
        }

		public void RunAnimation(string name, bool loop = false, AnimationState.CompleteDelegate complete = null, AnimationState.EventDelegate eventRaised = null)
		{
            // A name that is already running is ignored, even when loop or the callbacks differ,
            // so the animation does not restart.
            if (animationToRun.ContainsKey(name))
                return;

			var skelData = new AnimationStateData(skeleton.Data);
			var animState = new AnimationState(skelData);
            // A non-looping animation removes its own entry on completion, which lets the same
            // name run again. This handler is added before the caller's complete, so it fires
            // first.
            if (!loop)
                animState.Complete += (state, trackIndex, loopCount) =>
                {
                    animationToRun.Remove(name);
                };
            if (eventRaised != null)
                animState.Event += eventRaised;
            
            if (complete != null)
                animState.Complete += complete;
            animState.SetAnimation(0, name, loop);
			animationToRun.Add(name, animState);
		}

        public void StopAnimaton(string name)
        { 
            if (!animationToRun.ContainsKey(name))
                return;
            pendingRemovals.Enqueue(name);
        }

		public override void Update (GameTime gameTime)
		{
		    try
		    {
		        // This runs before the states are applied, so the bounds reflect the pose set by
		        // the previous frame's Apply.
		        skeleton.UpdateWorldTransform();
		        bounds.Update(skeleton, true); // Update the bounding boxes based on the current skeleton pose.
                // A snapshot is needed because a Complete handler raised inside state.Update can
                // remove entries. Elapsed time is in seconds, so 16.7 ms becomes 0.0167.
                foreach (var state in animationToRun.Values.ToArray())
                {
                    state.Update((float) gameTime.ElapsedGameTime.TotalMilliseconds/1000f);
                    state.Apply(skeleton);
                }

                while (pendingRemovals.Count > 0)
                {
                    var name = pendingRemovals.Dequeue();
                    animationToRun.Remove(name);
                }
            }
		    catch (Exception)
		    {
		    }
		}

		/// <summary>
		/// The world transform is recomputed so that bones reflect the new position immediately.
		/// </summary>
		public virtual void SetXY(int x, int y)
		{
			skeleton.X = x;
			skeleton.Y = y;
		    skeleton.UpdateWorldTransform();
			X = x;
			Y = y;
		}

		public override void Draw (GameTime gameTime)
		{
		    Game.SkeletonRenderer.Begin();
			Game.SkeletonRenderer.Draw(skeleton);
            Game.SkeletonRenderer.End();
		}
	}
}
