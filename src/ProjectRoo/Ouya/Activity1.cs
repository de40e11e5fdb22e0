/*
 * Android launcher activity that builds a RooGame, registers its achievement and leaderboard
 * services, shows the game's view and starts its loop.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace ProjectRoo.Ouya
{
	/// <summary>
	/// SingleInstance and the listed ConfigurationChanges keep one activity alive through
	/// orientation and keyboard changes.
	/// </summary>
	[Activity (Label = "ROO!"
	           , MainLauncher = true
	           , Icon = "@drawable/icon"
	           , Theme = "@style/Theme.Splash"
	           , AlwaysRetainTaskState = true
	           , LaunchMode = LaunchMode.SingleInstance
	           , ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
	[IntentFilter( new[]{"android.intent.action.MAIN"}, Categories = new[]{"android.intent.category.LAUNCHER", "tv.ouya.intent.category.GAME"})] //Make Ouya compatible
	public class Activity1 : Microsoft.Xna.Framework.AndroidGameActivity
	{		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			
			var game = new ProjectRoo.RooGame ();
			// Services are added before Run, because RooGame.Initialize looks up IAchievements and
			// skips achievements when none is registered.
			game.Services.AddService<IAchievements> (new Achievements (game));
			game.Services.AddService<ILeaderboards> (new Leaderboards ());
			SetContentView(game.Services.GetService<View> ());
			game.Run();
		}
	}
}
