/*
 * Declares the single operation every Spine animation timeline provides: applying its keyed values
 * to a skeleton at a given time, blended by alpha, while collecting any events it fires.
 */
using System.Collections.Generic;

namespace Spine {
	/// <summary>
	/// For example, lastTime 0.5 and time 0.8 fire an event keyed at 0.8 but not one keyed at 0.5,
	/// since the range excludes its start.
	/// </summary>
	public interface Timeline {
		/// <summary>Applies this timeline to the skeleton.</summary>
		/// <param name="skeleton">The skeleton the timeline is being applied to. This provides access to the bones, slots, and other
		/// skeleton components the timeline may change.</param>
		/// <param name="lastTime">The time this timeline was last applied. Timelines such as <see cref="EventTimeline"/> trigger
		/// only at specific times rather than every frame. In that case, the timeline triggers everything between
		/// <c>LastTime</c> (exclusive) and <c>Time</c> (inclusive).</param>
		/// <param name="time">The time within the animation. Most timelines find the key before and the key after this time so they can interpolate between the keys.</param>
		/// <param name="events">If any events are fired, they are added to this list. Can be null to ignore fired events or if the timeline does not fire events.</param>
		/// <param name="alpha">0 applies the current or setup value. 1 applies the value for the
		/// specified time. Between 0 and 1 applies a value between the current or setup value and the value for the specified time.</param>
		void Apply (Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha);
	}
}
