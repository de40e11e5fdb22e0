/*
 * Stand-in for the Spine runtime's animation state: plays one animation per track, once or
 * looping, posing the skeleton, raising Event for each event key passed (on every loop) and
 * Complete when a non-looping animation reaches its end (once) or a looping one ends a loop.
 */
using System;
using System.Collections.Generic;

namespace Spine {
	public class AnimationStateData {
		public SkeletonData SkeletonData;

		public AnimationStateData (SkeletonData skeletonData) {
			SkeletonData = skeletonData;
		}
	}

	public class AnimationState {
		public delegate void EventDelegate (AnimationState state, int trackIndex, Event e);
		public delegate void CompleteDelegate (AnimationState state, int trackIndex, int loopCount);

		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		class Track {
			public Animation Animation;
			public bool Loop, Done;
			/// <summary>LastTime starts before 0 so keys at 0 fire.</summary>
			public float Time, LastTime = -1;
		}

		AnimationStateData data;
		List<Track> tracks = new List<Track>();
		List<Event> events = new List<Event>();

		public AnimationState (AnimationStateData data) {
			this.data = data;
		}

		public void SetAnimation (int trackIndex, string animationName, bool loop) {
			Animation animation = data.SkeletonData.FindAnimation(animationName) ?? throw new ArgumentException("No animation " + animationName);
			while (tracks.Count <= trackIndex) tracks.Add(null);
			tracks[trackIndex] = new Track { Animation = animation, Loop = loop };
		}

		public void Update (float delta) {
			foreach (Track track in tracks)
				if (track != null) track.Time += delta;
		}

		public void Apply (Skeleton skeleton) {
			for (int i = 0; i < tracks.Count; i++) {
				Track t = tracks[i];
				if (t == null) continue;
				float d = t.Animation.Duration;
				if (!t.Loop || d == 0) {
					float time = Math.Min(t.Time, d);
					Apply(skeleton, i, t.Animation, t.LastTime, time);
					t.LastTime = time;
					if (t.Time >= d && !t.Done) {
						t.Done = true;
						Complete?.Invoke(this, i, 1);
					}
					continue;
				}
				// Each loop passed since the last apply fires its events and then Complete.
				int from = t.LastTime < 0 ? 0 : (int)(t.LastTime / d), to = (int)(t.Time / d);
				for (int loop = from; loop <= to; loop++) {
					Apply(skeleton, i, t.Animation, loop == from ? t.LastTime - loop * d : -1, loop == to ? t.Time - loop * d : d);
					if (loop < to) Complete?.Invoke(this, i, loop + 1);
				}
				t.LastTime = t.Time;
			}
		}

		void Apply (Skeleton skeleton, int trackIndex, Animation animation, float lastTime, float time) {
			events.Clear();
			animation.Apply(skeleton, lastTime, time, events);
			foreach (Event e in events.ToArray())
				Event?.Invoke(this, trackIndex, e);
		}
	}
}
