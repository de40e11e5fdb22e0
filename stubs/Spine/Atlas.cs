/*
 * Stand-in for the Spine runtime's texture atlas: reads the Spine/libGDX text atlas (pages with
 * their size, format, filter and repeat; regions with rotate, xy, size, orig, offset and index)
 * through MonoGame's TitleContainer, and hands each page to a TextureLoader.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Spine {
	public class AtlasPage {
		public string Name;
		public int Width, Height;
		public Format Format;
		public TextureFilter MinFilter, MagFilter;
		public TextureWrap UWrap = TextureWrap.ClampToEdge, VWrap = TextureWrap.ClampToEdge;
		public Object RendererObject;
	}

	public class AtlasRegion {
		public AtlasPage Page;
		public string Name;
		/// <summary>True when the image is stored in the page turned 90 degrees clockwise.</summary>
		public bool Rotate;
		public int X, Y, Width, Height, OriginalWidth, OriginalHeight, Index = -1;
		/// <summary>Where the stored image sits in the original one, from its bottom left corner.</summary>
		public float OffsetX, OffsetY;
	}

	public class Atlas {
		List<AtlasRegion> regions = new List<AtlasRegion>();

		public Atlas (string path, TextureLoader textureLoader) {
			string dir = Path.GetDirectoryName(path);
			AtlasPage page = null;
			AtlasRegion region = null;
			using (var reader = new StreamReader(global::Microsoft.Xna.Framework.TitleContainer.OpenStream(path))) {
				string line;
				while ((line = reader.ReadLine()) != null) {
					if (line.Trim().Length == 0) {
						if (page != null) textureLoader.Load(page, Path.Combine(dir, page.Name));
						page = null;
						region = null;
						continue;
					}
					int colon = line.IndexOf(':');
					if (colon < 0) {
						if (page == null)
							page = new AtlasPage { Name = line.Trim() };
						else
							regions.Add(region = new AtlasRegion { Page = page, Name = line.Trim() });
						continue;
					}
					string key = line.Substring(0, colon).Trim();
					string[] v = line.Substring(colon + 1).Split(',');
					for (int i = 0; i < v.Length; i++) v[i] = v[i].Trim();
					if (region == null) {
						switch (key) {
						case "size": page.Width = int.Parse(v[0]); page.Height = int.Parse(v[1]); break;
						case "format": page.Format = Enum.Parse<Format>(v[0]); break;
						case "filter": page.MinFilter = Enum.Parse<TextureFilter>(v[0]); page.MagFilter = Enum.Parse<TextureFilter>(v[1]); break;
						case "repeat":
							if (v[0].Contains('x')) page.UWrap = TextureWrap.Repeat;
							if (v[0].Contains('y')) page.VWrap = TextureWrap.Repeat;
							break;
						}
						continue;
					}
					switch (key) {
					case "rotate": region.Rotate = v[0] == "true"; break;
					case "xy": region.X = int.Parse(v[0]); region.Y = int.Parse(v[1]); break;
					case "size": region.Width = int.Parse(v[0]); region.Height = int.Parse(v[1]); break;
					case "orig": region.OriginalWidth = int.Parse(v[0]); region.OriginalHeight = int.Parse(v[1]); break;
					case "offset": region.OffsetX = int.Parse(v[0]); region.OffsetY = int.Parse(v[1]); break;
					case "index": region.Index = int.Parse(v[0]); break;
					}
				}
			}
			if (page != null) textureLoader.Load(page, Path.Combine(dir, page.Name));
		}

		public AtlasRegion FindRegion (string name) {
			return regions.Find(r => r.Name == name);
		}
	}
}
