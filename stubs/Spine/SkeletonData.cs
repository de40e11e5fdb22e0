/*
 * Stand-in for the Spine runtime's setup data: a skeleton's bones, slots, skins, events and
 * animations as read from its JSON, with the bone, slot and event data they are made of.
 */
using System.Collections.Generic;

namespace Spine {
	public class BoneData {
		public string Name;
		public BoneData Parent;
		public float X, Y, Rotation, ScaleX = 1, ScaleY = 1;
	}

	public class SlotData {
		public string Name;
		public BoneData BoneData;
		public float R = 1, G = 1, B = 1, A = 1;
		public string AttachmentName;
	}

	public class EventData {
		public string Name;
	}

	public class SkeletonData {
		public List<BoneData> Bones = new List<BoneData>();
		public List<SlotData> Slots = new List<SlotData>();
		public List<Skin> Skins = new List<Skin>();
		public Skin DefaultSkin;
		public List<EventData> Events = new List<EventData>();
		public List<Animation> Animations = new List<Animation>();

		public int FindBoneIndex (string name) {
			return Bones.FindIndex(b => b.Name == name);
		}

		public int FindSlotIndex (string name) {
			return Slots.FindIndex(s => s.Name == name);
		}

		public Skin FindSkin (string name) {
			return Skins.Find(s => s.Name == name);
		}

		public Animation FindAnimation (string name) {
			return Animations.Find(a => a.Name == name);
		}
	}

	/// <summary>Attachments by slot index and attachment name.</summary>
	public class Skin {
		public string Name;
		Dictionary<(int, string), Attachment> attachments = new Dictionary<(int, string), Attachment>();

		public Skin (string name) {
			Name = name;
		}

		public void AddAttachment (int slotIndex, string name, Attachment attachment) {
			attachments[(slotIndex, name)] = attachment;
		}

		public Attachment GetAttachment (int slotIndex, string name) {
			Attachment attachment;
			attachments.TryGetValue((slotIndex, name), out attachment);
			return attachment;
		}
	}
}
