/*
 * Draws SpriteFrames through a SpriteBatch the caller has already begun, either at a position with
 * uniform scale or into a destination rectangle. Both overloads undo atlas rotation the same way.
 * They counter-rotate, swap the flip axes, and then mirror the origin on the flipped axis so the
 * pivot stays on the same point of the image.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectRoo
{
	public class SpriteRender
	{
		/// <summary>
		/// Subtracted from rotation for frames stored rotated in the atlas.
		/// </summary>
		private const float ClockwiseNinetyDegreeRotation = MathHelper.PiOver2;
		private SpriteBatch spriteBatch;
		public SpriteRender(SpriteBatch spriteBatch)
		{
			this.spriteBatch = spriteBatch;
		}

		/// <summary>
		/// Draws the frame with its origin placed at position and scaled by the same factor on both
		/// axes.
		/// </summary>
		public void Draw(SpriteFrame sprite, Vector2 position, Color? color = null, float rotation = 0, float scale = 1, SpriteEffects spriteEffects = SpriteEffects.None )
		{
			Vector2 origin = sprite.Origin;
			
			if (sprite.IsRotated)
			{
				// TexturePacker rotates the frame by 90 degrees clockwise
				// This means that for this rotated texture we need to rotate an
				// additional 90 degrees in the opposite direction to get the right orientation.
				// This is because after these corrections we draw it as normal. Normally we would
				// need to adjust the axis since they are flipped, but since we are dealing
				// with a square texture (most likely) this doesn't matter.
				rotation -= ClockwiseNinetyDegreeRotation;
				//change the flips if we are rotated
				switch (spriteEffects)
				{
					// After the quarter-turn, the texture's vertical axis is the screen's
					// horizontal one, so each flip maps to the other. A value with both flags set
					// matches neither case and passes unchanged.
					case SpriteEffects.FlipHorizontally:
					spriteEffects = SpriteEffects.FlipVertically;
					break;
					case SpriteEffects.FlipVertically:
					spriteEffects = SpriteEffects.FlipHorizontally;
					break;
					
				}
			}
			
			// Flipping mirrors the image about its source rectangle, so the origin is mirrored
			// too. For a 40-wide frame with origin X 10, a horizontal flip gives origin X 30.
			switch (spriteEffects)
			{
				case SpriteEffects.FlipHorizontally:
					origin.X = sprite.SourceRectangle.Width - origin.X;
					break;
				case SpriteEffects.FlipVertically:
					origin.Y = sprite.SourceRectangle.Height - origin.Y;
					break;
			}
			
			spriteBatch.Draw(
				sprite.Texture, 
				position: position, 
				color: color,

				sourceRectangle: sprite.SourceRectangle, 
                origin: origin,
				rotation: rotation, 
				effects: spriteEffects,
				scale: new Vector2(scale)
			);
		}

		/// <summary>
		/// Same correction as the position overload, but the frame is stretched into destination
		/// instead of being placed at a point.
		/// </summary>
		public void Draw(SpriteFrame sprite, Rectangle destination, Color? color = null, float rotation = 0, float scale = 1, SpriteEffects spriteEffects = SpriteEffects.None )
		{
			Vector2 origin = sprite.Origin;
			
			if (sprite.IsRotated)
			{
				// TexturePacker rotates the frame by 90 degrees clockwise
				// This means that for this rotated texture we need to rotate an
				// additional 90 degrees in the opposite direction to get the right orientation.
				// This is because after these corrections we draw it as normal. Normally we would
				// need to adjust the axis since they are flipped, but since we are dealing
				// with a square texture (most likely) this doesn't matter.
				rotation -= ClockwiseNinetyDegreeRotation;
				//change the flips if we are rotated
				switch (spriteEffects)
				{
					case SpriteEffects.FlipHorizontally:
						spriteEffects = SpriteEffects.FlipVertically;
						break;
					case SpriteEffects.FlipVertically:
						spriteEffects = SpriteEffects.FlipHorizontally;
						break;
					
				}
			}
			
			// Mirrors the origin on the flipped axis after any swap, exactly as the position
			// overload does.
			switch (spriteEffects)
			{
				case SpriteEffects.FlipHorizontally:
					origin.X = sprite.SourceRectangle.Width - origin.X;
					break;
				case SpriteEffects.FlipVertically:
					origin.Y = sprite.SourceRectangle.Height - origin.Y;
					break;
			}
			
			spriteBatch.Draw(
				sprite.Texture,
				destinationRectangle : destination,
				color: color,
				
				sourceRectangle: sprite.SourceRectangle, 
				origin: origin,
				rotation: rotation, 
				effects: spriteEffects,
				scale: new Vector2(scale)
				);
		}
	}
}
