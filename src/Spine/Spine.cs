/*
 * Declares how atlas pages get and release textures, plus the filtering and wrap modes a page can
 * request.
 */
using System;

namespace Spine {
	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (Object texture);
	}

	public enum TextureFilter {
		Nearest, Linear, MipMap, MipMapNearestNearest, MipMapLinearNearest, MipMapNearestLinear, MipMapLinearLinear
	}

	public enum TextureWrap {
		MirroredRepeat, ClampToEdge, Repeat
	}

}
