/*
 * Base class for the screens that RooGame stacks. It holds the drawing flags and StateTime and
 * keeps a list of registered buttons. Each Update turns touch or mouse input into one pointer
 * position and press flag. It then activates at most one button per frame, returning right after a
 * callback runs.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace ProjectRoo
{
	public abstract class State : GameObject
	{
		private Boolean _showMouse = false;
		private Boolean _alwaysDraw = false;
		private Boolean _exclusiveDraw = false;
		/// <summary>
		/// These carry the last touch point into the frame after the finger lifts, so a button
		/// waiting for input to end can still fire there.
		/// </summary>
		private float LastX;
		private float LastY;
		private Boolean LastWasTouch;
		
		public Boolean ShowMouse { get { return _showMouse; } set { _showMouse = value; } }
		public Boolean AlwaysDraw { get { return _alwaysDraw; } set { _alwaysDraw = value; } }
		public Boolean ExclusiveDraw { get { return _exclusiveDraw; } set { _exclusiveDraw = value; } }
		/// <summary>
		/// Zero means not yet started. RooGame.Update then stamps it with the total game time, and
		/// timed buttons count from that value.
		/// </summary>
		public TimeSpan StateTime = TimeSpan.Zero;
		private List<ButtonRegistry> Buttons = new List<ButtonRegistry>();
		
		internal State (RooGame baseGame)
			:base(baseGame)
		{
		}
		
		public void RegisterButton(
			string Name, 
			ButtonSprite button, 
			Action<ButtonSprite> onActivate = null, 
			Action<ButtonSprite> onWake = null, 
			Func<ButtonSprite, Boolean> ShortCutButtonCondition = null,
			Boolean WaitForInputToEnd = true,
			Int32 ActivateAfterSeconds = 0
		) 	
		{
			Buttons.Add(new ButtonRegistry(Name, button, onActivate, onWake, ShortCutButtonCondition,ActivateAfterSeconds, WaitForInputToEnd));
		}
		
		public void PopState()
		{
			Game.PopState ();
		}
		
		public override void Update (GameTime gameTime)
		{
			// Get whatever is on the screen right now
			var touches = Game.TouchState;
			float MouseX = 0;
			float MouseY = 0;
			bool mouseclicked = false;

			// The User can Either touch the screen, or use a mouse
			if (touches.Count > 0) {
				foreach (var touch in touches) {
					// Should always be one of these, but we try to parse it here
					if (touch.State == TouchLocationState.Moved || touch.State == TouchLocationState.Pressed) {
						MouseX = touch.Position.X;
						MouseY = touch.Position.Y;
						LastX = MouseX;
						LastY = MouseY;
						mouseclicked = true;
						LastWasTouch = true;
						break;
					}
				}
			}
			else {
				// On the first frame with no touches, the last touch point stands in for the
				// pointer. No press is recorded unless the mouse button is down, so lifting the
				// finger counts as a release.
				if (LastWasTouch) {
					// The touch has just ended, so use where it was last seen
					MouseX = LastX;
					MouseY = LastY;
					LastWasTouch = false;
				}
				else {
					MouseX = Game.RooMouse.X;
					MouseY = Game.RooMouse.Y;
				}
				if (Game.RooMouse.LeftButton == ButtonState.Pressed) {
					mouseclicked = true;
				}
			}
				
			foreach ( var button in Buttons){
				if (button.button.Enabled) {
					if (button.ActivateAfterSeconds > 0) {
						// With ActivateAfterSeconds 3 and StateTime 10 s, the button fires once
						// total game time passes 13 s.
						if (StateTime.TotalSeconds + button.ActivateAfterSeconds < gameTime.TotalGameTime.TotalSeconds) {
							if (button.onActivate != null) {
								button.onActivate(button.button);
								return;
							}
						}
					}
					if ((
						 button.ShortCutButtonCondition != null 
						 && button.ShortCutButtonCondition(button.button))
					    || (button.button.Bounds.ContainsPoint(MouseX, MouseY) == true 
					        && mouseclicked)
					) {
						button.MouseIsOver = button.button.Bounds.ContainsPoint(MouseX, MouseY) == true;
						// These buttons only arm here. They fire on a later frame, once neither
						// the press nor the shortcut holds any more.
						if (button.WaitForInputToEnd == true) {
							button.ActivateOnFalse = true;
							continue;
						}
						if (button.onActivate != null) {
							button.onActivate(button.button);
							return;
						}
					}
					else {
						// If the pointer was over the button when it was pressed, it must still be
						// over the button on release. A shortcut press with the pointer elsewhere
						// skips this check.
						Boolean MouseStillOver = true;
						if (button.MouseIsOver)
						{
							MouseStillOver = button.button.Bounds.ContainsPoint(MouseX, MouseY) == true;
						}
						if (button.ActivateOnFalse == true && button.WaitForInputToEnd == true
					        	&& MouseStillOver == true){
							// Last Frame we drew the Pressed one, so take over the action and set state to false
							button.ActivateOnFalse = false;
							if (button.onActivate != null) {
								button.onActivate(button.button);
								return;
							}
						}
					}
				}
			}
		}
		
		public virtual void Pause() 
		{

		}
	}
}
