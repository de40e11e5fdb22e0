/*
 * Plain record of a named decal with position, horizontal speed and width, filled once by its
 * constructor.
 */
namespace ProjectRoo
{
	public class Decal
	{
		public Decal (string decalName, float x, float y,float xSpd,int width)
		{
			this.DecalName = decalName;
			this.X = x;
			this.Y = y;
			this.xSpeed = xSpd;
			this.Width = width;
		}

		public string DecalName;
		public float X;
		public float Y;
		public float xSpeed;
		public int Width;
	}
}
