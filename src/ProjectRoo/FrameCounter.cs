/*
 * An empty public class with no members, state or behaviour.
 */
namespace ProjectRoo
{
	public class FrameCounter
	{
	}
}
