/*
 * Plain stand-in for the Spine runtime's MonoGame renderer: draws each slot's region attachment in
 * draw order with its own SpriteBatch, placed, turned and scaled by its bone and tinted by the
 * slot colour. Meshes are not drawn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Spine {
	public class SkeletonMeshRenderer {
		SpriteBatch batch;
		public bool PremultipliedAlpha;

		public SkeletonMeshRenderer (GraphicsDevice device) {
			batch = new SpriteBatch(device);
		}

		public void Begin () {
			batch.Begin(SpriteSortMode.Deferred, PremultipliedAlpha ? BlendState.AlphaBlend : BlendState.NonPremultiplied);
		}

		public void Draw (Skeleton skeleton) {
			foreach (Slot slot in skeleton.DrawOrder) {
				var attachment = slot.Attachment as RegionAttachment;
				if (attachment == null) continue;
				AtlasRegion r = attachment.Region;
				Bone bone = slot.Bone;
				float x, y;
				bone.LocalToWorld(attachment.X, attachment.Y, out x, out y);
				float m = PremultipliedAlpha ? slot.A : 1;
				var color = new Color(slot.R * m, slot.G * m, slot.B * m, slot.A);
				var scale = new Vector2(bone.WorldScaleX * attachment.Width / r.OriginalWidth, bone.WorldScaleY * attachment.Height / r.OriginalHeight);
				// SpriteBatch turns clockwise on screen; the origin is the attachment's centre in the stored image.
				float rotation = -(bone.WorldRotation + attachment.Rotation) * MathF.PI / 180;
				var origin = new Vector2(r.OriginalWidth / 2f - r.OffsetX, r.Height + r.OffsetY - r.OriginalHeight / 2f);
				var source = new Rectangle(r.X, r.Y, r.Width, r.Height);
				if (r.Rotate) {
					source = new Rectangle(r.X, r.Y, r.Height, r.Width);
					origin = new Vector2(r.Height - origin.Y, origin.X);
					scale = new Vector2(scale.Y, scale.X);
					rotation -= MathF.PI / 2;
				}
				batch.Draw((Texture2D)r.Page.RendererObject, new Vector2(x, y), source, color, rotation, origin, scale, SpriteEffects.None, 0);
			}
		}

		public void End () {
			batch.End();
		}
	}
}
