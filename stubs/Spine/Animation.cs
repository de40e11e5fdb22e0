/*
 * Stand-in for the Spine runtime's animations: named sets of timelines (bone rotate and translate,
 * linear between keys, and events) that last until their last key, and the events they fire.
 */
using System.Collections.Generic;

namespace Spine {
	public class Event {
		public EventData Data;

		public Event (EventData data) {
			Data = data;
		}
	}

	public class Animation {
		public string Name;
		public List<Timeline> Timelines = new List<Timeline>();
		public float Duration;

		public Animation (string name) {
			Name = name;
		}

		/// <summary>Applies every timeline at time, collecting the events keyed after lastTime up to time.</summary>
		public void Apply (Skeleton skeleton, float lastTime, float time, List<Event> events) {
			foreach (Timeline timeline in Timelines)
				timeline.Apply(skeleton, lastTime, time, events, 1);
		}
	}

	public abstract class BoneTimeline : Timeline {
		public int BoneIndex;
		public float[] Times;

		/// <summary>The keyed value at time: the first or last key outside them, linear between them.</summary>
		protected float ValueAt (float[] values, float time) {
			if (time <= Times[0]) return values[0];
			int i = 1;
			while (i < Times.Length && Times[i] < time) i++;
			if (i == Times.Length) return values[i - 1];
			return values[i - 1] + (values[i] - values[i - 1]) * (time - Times[i - 1]) / (Times[i] - Times[i - 1]);
		}

		public abstract void Apply (Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha);
	}

	/// <summary>Angles in degrees added to the bone's setup rotation.</summary>
	public class RotateTimeline : BoneTimeline {
		public float[] Angles;

		public override void Apply (Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha) {
			Bone bone = skeleton.Bones[BoneIndex];
			bone.Rotation += (bone.Data.Rotation + ValueAt(Angles, time) - bone.Rotation) * alpha;
		}
	}

	/// <summary>Offsets added to the bone's setup position.</summary>
	public class TranslateTimeline : BoneTimeline {
		public float[] Xs, Ys;

		public override void Apply (Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha) {
			Bone bone = skeleton.Bones[BoneIndex];
			bone.X += (bone.Data.X + ValueAt(Xs, time) - bone.X) * alpha;
			bone.Y += (bone.Data.Y + ValueAt(Ys, time) - bone.Y) * alpha;
		}
	}

	public class EventTimeline : Timeline {
		public float[] Times;
		public Event[] Events;

		public void Apply (Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha) {
			for (int i = 0; i < Times.Length; i++)
				if (Times[i] > lastTime && Times[i] <= time) events.Add(Events[i]);
		}
	}
}
