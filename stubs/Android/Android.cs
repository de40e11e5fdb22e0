/*
 * Stand-in for the Android host (Mono for Android's Android.* API), with just the members the
 * game uses. Main does the host's part at launch: it creates the activity marked MainLauncher and
 * calls its OnCreate. The display is the desktop's, and assets are files under the program's folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Graphics;

namespace Android.App
{
	public class Activity
	{
		public Android.Views.WindowManager WindowManager { get; } = new Android.Views.WindowManager();
		public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();

		protected virtual void OnCreate(Android.OS.Bundle bundle)
		{
		}

		static void Main()
		{
			var launcher = Assembly.GetExecutingAssembly().GetTypes()
				.Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			((Activity)Activator.CreateInstance(launcher)).OnCreate(null);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool AlwaysRetainTaskState { get; set; }
		public Android.Content.PM.LaunchMode LaunchMode { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions)
		{
		}

		public string[] Categories { get; set; }
	}
}

namespace Android.Content
{
}

namespace Android.Content.PM
{
	public enum LaunchMode
	{
		Multiple, SingleTop, SingleTask, SingleInstance
	}

	[Flags]
	public enum ConfigChanges
	{
		Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400
	}
}

namespace Android.Content.Res
{
	public class AssetManager
	{
		// A packaged asset is a file under the program's folder here.
		public Stream Open(string path)
		{
			return Microsoft.Xna.Framework.TitleContainer.OpenStream(path);
		}
	}
}

namespace Android.OS
{
	public class Bundle
	{
	}
}

namespace Android.Views
{
	public class View
	{
	}

	public class WindowManager
	{
		public Display DefaultDisplay { get; } = new Display();
	}

	public class Display
	{
		// Reports the screen the game runs on, as Android reports its own.
		public void GetMetrics(Android.Util.DisplayMetrics metrics)
		{
			var mode = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
			metrics.WidthPixels = mode.Width;
			metrics.HeightPixels = mode.Height;
		}
	}
}

namespace Android.Util
{
	public class DisplayMetrics
	{
		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Widget
{
}

namespace Android.Graphics
{
}
