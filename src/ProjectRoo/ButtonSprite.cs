/*
 * A Spine-skinned button sprite that remembers its atlas name and scale, then hands them to the
 * base loader in LoadContent. Enabled changes the tint of the skeleton slot named "button",
 * switching between the enabled and disabled colours.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Spine;

namespace ProjectRoo
{
	public class ButtonSprite : BaseSprite
	{
		public bool Enabled
		{
			get { return enabled; }
			set {
				// Setting the same value does nothing. Otherwise only the first slot named
				// "button" in draw order is recoloured.
				if (enabled != value)
				{
					enabled = value;
					foreach (Spine.Slot s in Skeleton.DrawOrder)
					{
						if (s.Data.Name == "button")
						{
							// Spine slot colour channels are floats from 0 to 1, so each 0–255
							// byte is divided by 255; for example 205 becomes about 0.804.
							s.A = (value ? enabledColor.A : disabledColor.A) / 255.0f;
							s.R = (value ? enabledColor.R : disabledColor.R) / 255.0f;
							s.G = (value ? enabledColor.G : disabledColor.G) / 255.0f;
							s.B = (value ? enabledColor.B : disabledColor.B) / 255.0f;
							break;
						}
					}
				}
			}
		}
		
		float scale = 0.8f;
		String atlas = "buttons";
		String color = "cd6243";
		Color enabledColor = new Color(205, 98, 67, 255);
		Color disabledColor = new Color(200, 200, 200, 255);
		bool enabled = true;

		public ButtonSprite(RooGame baseGame, float scale = 0.8f, string atlas = "buttons")
			:
			base(baseGame)
		{
			this.scale = scale;
			this.atlas = atlas;
		}

		public override void LoadContent()
		{
			LoadContent(atlas, scale);
		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);

		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
		}
	}
}
