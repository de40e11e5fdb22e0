/*
 * Stand-in for MonoGame's Android activity: its OnCreate makes the running activity reachable as
 * Game.Activity, which DesktopGL's Game lacks, so a static extension property supplies it.
 */
using System.Reflection;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Android.App.Activity
	{
		internal static AndroidGameActivity Current;

		protected override void OnCreate(Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);
			Current = this;
		}

		// On Android the game's view fills the screen before the game starts. The desktop window
		// reaches full screen only once shown, so the game's back buffer gets the display's size.
		public void SetContentView(Android.Views.View view)
		{
			var game = (Game)typeof(Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			var graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager));
			var mode = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
			graphics.PreferredBackBufferWidth = mode.Width;
			graphics.PreferredBackBufferHeight = mode.Height;
		}
	}

	public static class AndroidGameActivityExtensions
	{
		extension(Game)
		{
			public static AndroidGameActivity Activity => AndroidGameActivity.Current;
		}
	}
}
