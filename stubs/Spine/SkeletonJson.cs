/*
 * Stand-in for the Spine runtime's JSON reader: builds SkeletonData from a Spine JSON export
 * (bones, slots, skins with region, bounding box and mesh attachments, events, and animations with
 * bone rotate/translate and event timelines), read with System.Text.Json through MonoGame's
 * TitleContainer. Scale multiplies positions and sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Spine {
	public class SkeletonJson {
		AttachmentLoader attachmentLoader;
		public float Scale = 1;

		public SkeletonJson (Atlas atlas) {
			attachmentLoader = new AtlasAttachmentLoader(atlas);
		}

		public SkeletonData ReadSkeletonData (string path) {
			var data = new SkeletonData();
			using var stream = global::Microsoft.Xna.Framework.TitleContainer.OpenStream(path);
			using var doc = JsonDocument.Parse(stream);
			JsonElement root = doc.RootElement, map;

			foreach (JsonElement b in Items(root, "bones")) {
				string parent = Str(b, "parent");
				data.Bones.Add(new BoneData {
					Name = Str(b, "name"),
					Parent = parent == null ? null : data.Bones[data.FindBoneIndex(parent)],
					X = Num(b, "x") * Scale,
					Y = Num(b, "y") * Scale,
					Rotation = Num(b, "rotation"),
					ScaleX = Num(b, "scaleX", 1),
					ScaleY = Num(b, "scaleY", 1)
				});
			}

			foreach (JsonElement s in Items(root, "slots")) {
				var slot = new SlotData { Name = Str(s, "name"), BoneData = data.Bones[data.FindBoneIndex(Str(s, "bone"))], AttachmentName = Str(s, "attachment") };
				string color = Str(s, "color");
				if (color != null) {
					slot.R = Convert.ToInt32(color.Substring(0, 2), 16) / 255f;
					slot.G = Convert.ToInt32(color.Substring(2, 2), 16) / 255f;
					slot.B = Convert.ToInt32(color.Substring(4, 2), 16) / 255f;
					slot.A = Convert.ToInt32(color.Substring(6, 2), 16) / 255f;
				}
				data.Slots.Add(slot);
			}

			if (root.TryGetProperty("skins", out map))
				foreach (JsonProperty s in map.EnumerateObject()) {
					var skin = new Skin(s.Name);
					foreach (JsonProperty slot in s.Value.EnumerateObject())
						foreach (JsonProperty a in slot.Value.EnumerateObject())
							skin.AddAttachment(data.FindSlotIndex(slot.Name), a.Name, ReadAttachment(skin, a.Name, a.Value));
					data.Skins.Add(skin);
					if (skin.Name == "default") data.DefaultSkin = skin;
				}

			if (root.TryGetProperty("events", out map))
				foreach (JsonProperty e in map.EnumerateObject())
					data.Events.Add(new EventData { Name = e.Name });

			if (root.TryGetProperty("animations", out map))
				foreach (JsonProperty a in map.EnumerateObject())
					data.Animations.Add(ReadAnimation(a.Name, a.Value, data));
			return data;
		}

		Attachment ReadAttachment (Skin skin, string name, JsonElement map) {
			string path = Str(map, "path") ?? Str(map, "name") ?? name;
			switch (Enum.Parse<AttachmentType>(Str(map, "type") ?? "region")) {
			case AttachmentType.region:
				RegionAttachment region = attachmentLoader.NewRegionAttachment(skin, name, path);
				region.X = Num(map, "x") * Scale;
				region.Y = Num(map, "y") * Scale;
				region.Rotation = Num(map, "rotation");
				region.Width = Num(map, "width") * Scale;
				region.Height = Num(map, "height") * Scale;
				return region;
			case AttachmentType.boundingbox:
				BoundingBoxAttachment box = attachmentLoader.NewBoundingBoxAttachment(skin, name);
				box.Vertices = Items(map, "vertices").Select(v => v.GetSingle() * Scale).ToArray();
				return box;
			case AttachmentType.mesh:
				// Meshes come back with a name only; Spine's runtime also reads their vertices,
				// UVs and triangles.
				return attachmentLoader.NewMeshAttachment(skin, name, path);
			default:
				return attachmentLoader.NewSkinnedMeshAttachment(skin, name, path);
			}
		}

		/// <summary>
		/// Slot timelines and draw order keys in an animation are not read here, unlike in Spine's
		/// runtime.
		/// </summary>
		Animation ReadAnimation (string name, JsonElement map, SkeletonData data) {
			var animation = new Animation(name);
			JsonElement bones;
			if (map.TryGetProperty("bones", out bones))
				foreach (JsonProperty bone in bones.EnumerateObject()) {
					int boneIndex = data.FindBoneIndex(bone.Name);
					foreach (JsonProperty timeline in bone.Value.EnumerateObject()) {
						JsonElement[] keys = timeline.Value.EnumerateArray().ToArray();
						float[] times = keys.Select(k => Num(k, "time")).ToArray();
						// Only rotate and translate bone timelines are kept; Spine's runtime also
						// reads scale timelines, which are skipped here.
						if (timeline.Name == "rotate")
							animation.Timelines.Add(new RotateTimeline { BoneIndex = boneIndex, Times = times, Angles = keys.Select(k => Num(k, "angle")).ToArray() });
						else if (timeline.Name == "translate")
							animation.Timelines.Add(new TranslateTimeline { BoneIndex = boneIndex, Times = times,
								Xs = keys.Select(k => Num(k, "x") * Scale).ToArray(), Ys = keys.Select(k => Num(k, "y") * Scale).ToArray() });
						else
							continue;
						animation.Duration = Math.Max(animation.Duration, times[times.Length - 1]);
					}
				}
			JsonElement[] events = Items(map, "events").ToArray();
			if (events.Length > 0) {
				float[] times = events.Select(e => Num(e, "time")).ToArray();
				// Each Event carries only its EventData here; Spine's runtime also copies the
				// key's int, float and string values onto it.
				animation.Timelines.Add(new EventTimeline { Times = times, Events = events.Select(e => new Event(data.Events.Find(d => d.Name == Str(e, "name")))).ToArray() });
				animation.Duration = Math.Max(animation.Duration, times.Max());
			}
			return animation;
		}

		static IEnumerable<JsonElement> Items (JsonElement map, string name) {
			JsonElement array;
			return map.TryGetProperty(name, out array) ? array.EnumerateArray() : Enumerable.Empty<JsonElement>();
		}

		static string Str (JsonElement map, string name) {
			JsonElement value;
			return map.TryGetProperty(name, out value) ? value.GetString() : null;
		}

		static float Num (JsonElement map, string name, float defaultValue = 0) {
			JsonElement value;
			return map.TryGetProperty(name, out value) ? value.GetSingle() : defaultValue;
		}
	}
}
