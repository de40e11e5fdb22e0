/*
 * Holds one button's registration: the sprite, its activate and wake callbacks, an optional
 * shortcut test, a timed auto-activation delay and whether to wait for input to end. State.Update
 * reads these fields and keeps ActivateOnFalse and MouseIsOver between frames.
 */
using System;

namespace ProjectRoo
{
	public class ButtonRegistry
	{
		public string Name = "";
		public ButtonSprite button;
		public Action<ButtonSprite> onActivate;
		public Action<ButtonSprite> onWake;
		public Func<ButtonSprite, Boolean> ShortCutButtonCondition;
		public Int32 ActivateAfterSeconds;
		public Boolean ActivateOnFalse;
		public Boolean WaitForInputToEnd;
		public Boolean MouseIsOver;
		
		/// <summary>
		/// The constructor does not set ActivateOnFalse or MouseIsOver, so both start false.
		/// </summary>
		public ButtonRegistry(
			string name, 
			ButtonSprite button, 
			Action<ButtonSprite> onActivate, 
			Action<ButtonSprite> onWake,
			Func<ButtonSprite, Boolean> ShortCutButtonCondition,
			Int32 ActivateAfterSeconds,			
			Boolean WaitForInputToEnd
		)
		{
			this.button = button;
			this.Name = name;
			this.onWake = onWake;
			this.onActivate = onActivate;
			this.ShortCutButtonCondition = ShortCutButtonCondition;			
			this.ActivateAfterSeconds = ActivateAfterSeconds;
			this.WaitForInputToEnd = WaitForInputToEnd;
		}
	}
}
