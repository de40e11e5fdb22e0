/*
 * Extension methods on SpriteBatch. One is a Draw overload with optional named parts that forwards
 * to either the rectangle form or the position form. The others draw a string with an optional
 * offset shadow, either at a point or centred on the viewport.
 */
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectRoo
{
	public static class SpriteBatchExt 
	{
		/// <summary>
		/// Inverts RGB and fixes alpha at 128, so the default shadow is a half-transparent opposite
		/// of the text colour; for example (255,200,0) gives (0,55,255,128).
		/// </summary>
		static Color InvertMeAColour(Color ColourToInvert)
		{
			return new Color(255 -ColourToInvert.R, 255- ColourToInvert.G, 255 -ColourToInvert.B,128); //rgb values from 0 to 255 
		}
		
		/// <summary>
		/// The SpriteBatch.Draw overload of MonoGame 3.7: the destination rectangle when given, else
		/// the position and scale; white when no colour is given.
		/// </summary>
		public static void Draw(
			this SpriteBatch batch,
			Texture2D texture,
			Vector2? position = null,
			Rectangle? destinationRectangle = null,
			Rectangle? sourceRectangle = null,
			Vector2? origin = null,
			float rotation = 0,
			Vector2? scale = null,
			Color? color = null,
			SpriteEffects effects = SpriteEffects.None,
			float layerDepth = 0)
		{
			// When a destination rectangle is given, position and scale are ignored and the
			// rectangle sets the size.
			if (destinationRectangle.HasValue)
				batch.Draw(texture, destinationRectangle.Value, sourceRectangle, color ?? Color.White, rotation, origin ?? Vector2.Zero, effects, layerDepth);
			else
				batch.Draw(texture, position ?? Vector2.Zero, sourceRectangle, color ?? Color.White, rotation, origin ?? Vector2.Zero, scale ?? Vector2.One, effects, layerDepth);
		}

		public static void DrawStringAt(
			this SpriteBatch batch, 
			SpriteFont font, 
			string text, 
			RooGame game, 
			Color color, 
			int X = 0, 
			int Y = 0, 
			float rotation = 0, 
			float scale = 1, 
			bool ShowShadow = true, 
			int shadowoffset = 2, 
			Color? shadowcolor = null){
			if (shadowcolor == null) {
				shadowcolor = InvertMeAColour(color);
			}
			Vector2 xy;
			// The shadow is drawn first, shifted shadowoffset pixels right and down, so the text
			// drawn after it lies on top.
			if (ShowShadow) {
				xy = new Vector2(X + shadowoffset, Y + shadowoffset);
				batch.DrawString(font, text, xy, shadowcolor.Value, rotation, Vector2.Zero, scale, SpriteEffects.None, 0);
			}
			xy = new Vector2(X, Y);
			batch.DrawString(font, text, xy, color, rotation, Vector2.Zero, scale, SpriteEffects.None, 0);
		}
		public static void DrawStringCenter(
			this SpriteBatch batch, 
			SpriteFont font, 
			string text, 
			RooGame game, 
			Color color, 
			int OffsetX = 0, 
			int OffsetY = 0, 
			float rotation = 0, 
			float scale = 1, 
			bool ShowShadow = true, 
			int shadowoffset = 2,
			Color? shadowcolor = null)
		{
			Viewport port = game.GraphicsDevice.Viewport;
			Vector2 TempStringSize = font.MeasureString(text);						
			// Centres by the measured size times scale. With viewport width 800, text 200 wide,
			// scale 1 and OffsetX 0, X is 400 - 100 = 300; the int cast truncates fractions.
			int X = (int)((port.Width / 2) - (TempStringSize.X * scale / 2) + OffsetX);
			int Y = (int)((port.Height / 2) - (TempStringSize.Y * scale / 2) + OffsetY);
			DrawStringAt(batch, font, text, game, color, X, Y, rotation, scale,ShowShadow,shadowoffset,shadowcolor);
		}
	}
}
