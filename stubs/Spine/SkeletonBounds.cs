/*
 * Stand-in for the Spine runtime's skeleton bounds: the polygons of a skeleton's bounding-box
 * attachments in screen pixels, a point test against them, and the rectangle around them.
 */
using System;
using System.Collections.Generic;

namespace Spine {
	public class SkeletonBounds {
		List<float[]> polygons = new List<float[]>();
		public float MinX, MinY, MaxX, MaxY;

		public float Width {
			get { return MaxX - MinX; }
		}

		public float Height {
			get { return MaxY - MinY; }
		}

		public void Update (Skeleton skeleton, bool updateAabb) {
			polygons.Clear();
			foreach (Slot slot in skeleton.Slots) {
				var box = slot.Attachment as BoundingBoxAttachment;
				if (box == null) continue;
				var polygon = new float[box.Vertices.Length];
				for (int i = 0; i < polygon.Length; i += 2)
					slot.Bone.LocalToWorld(box.Vertices[i], box.Vertices[i + 1], out polygon[i], out polygon[i + 1]);
				polygons.Add(polygon);
			}
			if (!updateAabb) return;
			MinX = MinY = float.MaxValue;
			MaxX = MaxY = float.MinValue;
			foreach (float[] polygon in polygons)
				for (int i = 0; i < polygon.Length; i += 2) {
					MinX = Math.Min(MinX, polygon[i]);
					MaxX = Math.Max(MaxX, polygon[i]);
					MinY = Math.Min(MinY, polygon[i + 1]);
					MaxY = Math.Max(MaxY, polygon[i + 1]);
				}
			if (polygons.Count == 0) MinX = MinY = MaxX = MaxY = 0;
		}

		/// <summary>True when the point is inside any polygon (even-odd rule).</summary>
		public bool ContainsPoint (float x, float y) {
			foreach (float[] p in polygons) {
				bool inside = false;
				for (int i = 0, j = p.Length - 2; i < p.Length; j = i, i += 2)
					if ((p[i + 1] > y) != (p[j + 1] > y) && x < p[j] + (y - p[j + 1]) * (p[i] - p[j]) / (p[i + 1] - p[j + 1]))
						inside = !inside;
				if (inside) return true;
			}
			return false;
		}
	}
}
