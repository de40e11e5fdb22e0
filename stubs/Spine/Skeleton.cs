/*
 * Stand-in for the Spine runtime's posed skeleton: bones with their local pose and world
 * transform, slots with their attachment and colour, the skin, and the root's screen position.
 * The data is y up; world positions are screen pixels, y down.
 */
using System;
using System.Collections.Generic;

namespace Spine {
	public class Bone {
		public BoneData Data;
		public Bone Parent;
		public float X, Y, Rotation, ScaleX, ScaleY;
		/// <summary>World matrix (y up) and the screen position of the bone's origin.</summary>
		public float A, B, C, D, WorldX, WorldY;

		public Bone (BoneData data, Bone parent) {
			Data = data;
			Parent = parent;
			X = Data.X;
			Y = Data.Y;
			Rotation = Data.Rotation;
			ScaleX = Data.ScaleX;
			ScaleY = Data.ScaleY;
		}

		/// <summary>Turns a point in this bone's space into screen pixels.</summary>
		public void LocalToWorld (float x, float y, out float worldX, out float worldY) {
			worldX = WorldX + A * x + B * y;
			worldY = WorldY - (C * x + D * y);
		}

		/// <summary>Degrees counter-clockwise on screen.</summary>
		public float WorldRotation {
			get { return MathF.Atan2(C, A) * 180 / MathF.PI; }
		}

		public float WorldScaleX {
			get { return MathF.Sqrt(A * A + C * C); }
		}

		public float WorldScaleY {
			get { return MathF.Sqrt(B * B + D * D); }
		}

		public void UpdateWorldTransform (Skeleton skeleton) {
			float r = Rotation * MathF.PI / 180, cos = MathF.Cos(r), sin = MathF.Sin(r);
			float la = cos * ScaleX, lb = -sin * ScaleY, lc = sin * ScaleX, ld = cos * ScaleY;
			if (Parent == null) {
				A = la; B = lb; C = lc; D = ld;
				WorldX = skeleton.X + X;
				WorldY = skeleton.Y - Y;
				return;
			}
			Parent.LocalToWorld(X, Y, out WorldX, out WorldY);
			A = Parent.A * la + Parent.B * lc;
			B = Parent.A * lb + Parent.B * ld;
			C = Parent.C * la + Parent.D * lc;
			D = Parent.C * lb + Parent.D * ld;
		}
	}

	public class Slot {
		public SlotData Data;
		public Bone Bone;
		public Attachment Attachment;
		public float R, G, B, A;

		public Slot (SlotData data, Bone bone) {
			Data = data;
			Bone = bone;
			R = data.R;
			G = data.G;
			B = data.B;
			A = data.A;
		}
	}

	public class Skeleton {
		public SkeletonData Data;
		public List<Bone> Bones = new List<Bone>();
		public List<Slot> Slots = new List<Slot>();
		public List<Slot> DrawOrder;
		public Skin Skin;
		/// <summary>The root's screen position.</summary>
		public float X, Y;

		public Skeleton (SkeletonData data) {
			Data = data;
			foreach (BoneData b in data.Bones)
				Bones.Add(new Bone(b, b.Parent == null ? null : Bones[data.Bones.IndexOf(b.Parent)]));
			foreach (SlotData s in data.Slots)
				Slots.Add(new Slot(s, Bones[data.Bones.IndexOf(s.BoneData)]));
			DrawOrder = new List<Slot>(Slots);
			SetAttachments();
		}

		/// <summary>Slots take the skin's attachments for their setup attachment names, the default skin filling the rest.</summary>
		public void SetSkin (string name) {
			Skin = Data.FindSkin(name);
			SetAttachments();
		}

		void SetAttachments () {
			for (int i = 0; i < Slots.Count; i++) {
				string name = Slots[i].Data.AttachmentName;
				Attachment attachment = null;
				if (name != null) {
					if (Skin != null) attachment = Skin.GetAttachment(i, name);
					if (attachment == null && Data.DefaultSkin != null) attachment = Data.DefaultSkin.GetAttachment(i, name);
				}
				Slots[i].Attachment = attachment;
			}
		}

		/// <summary>Bones come parents first, so each one's parent is already placed.</summary>
		public void UpdateWorldTransform () {
			foreach (Bone bone in Bones)
				bone.UpdateWorldTransform(this);
		}
	}
}
