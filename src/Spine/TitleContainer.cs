/*
 * Declares a source that opens a readable stream for a content path.
 */
using System.IO;

namespace Spine {
	public interface TitleContainer {
		Stream OpenStream (string path);
	}
}
