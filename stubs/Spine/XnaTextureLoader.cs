/*
 * Stand-in for the Spine runtime's MonoGame texture loader: an atlas page's image is the content
 * asset named like the page file without its extension.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Spine {
	public class XnaTextureLoader : TextureLoader {
		ContentManager content;

		public XnaTextureLoader (GraphicsDevice device, ContentManager content) {
			this.content = content;
		}

		public void Load (AtlasPage page, string path) {
			var texture = content.Load<Texture2D>(Path.GetFileNameWithoutExtension(path));
			page.RendererObject = texture;
			page.Width = texture.Width;
			page.Height = texture.Height;
		}

		public void Unload (Object texture) {
			((Texture2D)texture).Dispose();
		}
	}
}
