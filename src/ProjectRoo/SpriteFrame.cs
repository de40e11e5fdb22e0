/*
 * One frame of a packed atlas: its texture, source rectangle, size and a pivot turned into a pixel
 * origin for SpriteBatch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectRoo
{
	public class SpriteFrame
	{
		public SpriteFrame(Texture2D texture, Rectangle sourceRect, Vector2 size, Vector2 pivotPoint, bool isRotated)
		{
			Texture = texture;
			SourceRectangle = sourceRect;
			Size = size;
			// Frames stored rotated in the atlas have their axes swapped. For a 40x20 source with
			// pivot (0.25, 0.5), the origin is (10, 10) unrotated and (40 * 0.5, 20 * 0.25) = (20,
			// 5) rotated.
			if(isRotated)
				Origin = new Vector2(sourceRect.Width * (1 - pivotPoint.Y), sourceRect.Height * pivotPoint.X);
			else
				Origin = new Vector2(sourceRect.Width * pivotPoint.X, sourceRect.Height * pivotPoint.Y);
			IsRotated = isRotated;
		}
		
		public Texture2D Texture { get; private set; }
		public Rectangle SourceRectangle { get; private set; }
		public Vector2 Size { get; private set; }
		public bool IsRotated { get; private set; }
		public Vector2 Origin { get; private set; }
	}
}
