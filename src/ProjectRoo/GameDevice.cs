/*
 * Measures the Android display once at construction and derives a scale against a 1920 by 1080
 * layout, margin offsets and the extra height beyond 1080, all exposed as properties for drawing
 * code.
 */
#region

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

#endregion

namespace ProjectRoo
{
    public class GameDevice
    {
        private float _Scale = 1f;
        private float _TextureScale = 1f;

        public GameDevice(GraphicsDeviceManager graphics)
        {
            // The texture scale multiplies Scale while UseTextureScale is set.
            TextureScale = 1;
            const int androidWidth = 1920;
            const int androidHeight = 1080;


            ScreenOffsetX = 0;
            ScreenOffsetY = 0;

            var displayMetrics = new Android.Util.DisplayMetrics();
            Game.Activity.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            HiDef = displayMetrics.HeightPixels >= 768;
            IsTablet = false;
            // Taking the longer and shorter sides makes the results the same in portrait and
            // landscape.
            int trueAspectX = Math.Max(displayMetrics.WidthPixels, displayMetrics.HeightPixels);
            int trueAspectY = Math.Min(displayMetrics.WidthPixels, displayMetrics.HeightPixels);

            // Integer division comes first: a 1280-pixel side gives 12 * 2 = 24, about two
            // percent.
            ScreenOffsetX = (trueAspectX / 100)*2;
            ScreenOffsetY = (trueAspectY/100)*2;

            // A 1280-wide display gives 0.667; an 800-wide one gives 0.417, which is raised to the
            // 0.5 floor.
            _Scale = (float) trueAspectX/androidWidth;
            if (_Scale < .5f)
            {
                _Scale = 0.5f;
            }

            // Only extra height counts: 1200 gives 120, while 720 gives 0.
            HeightDifference = trueAspectY - androidHeight;
            if (HeightDifference < 0)
            {
                HeightDifference = 0;
            }
        }

        /// <summary>
        /// Returns the Android argument unless it equals the type's default, in which case Default
        /// is returned; the iOS and WindowsPhone values are never used.
        /// </summary>
        public T OnPlatform<T>(T iOS = default(T), T Android = default(T), T WindowsPhone = default(T),
            T Default = default(T))
        {
            return EqualityComparer<T>.Default.Equals(Android, default(T)) ? Default : Android;
        }

        #region Properties

        public bool IsTablet { get; internal set; }
        public int ScreenOffsetX { get; internal set; }
        public int ScreenOffsetY { get; internal set; }
        public bool HiDef { get; internal set; }
        public int HeightDifference { get; set; }

        public float Scale
        {
            get { return _Scale; }
            set { _Scale = value; }
        }

        public float TextureScale
        {
            get
            {
                if (UseTextureScale)
                    return _Scale * _TextureScale;
                return _Scale;
            }
            set { _TextureScale = value; }
        }

        public bool UseTextureScale { get; set; }

        #endregion
    }
}
