/*
 * The base of the game's states, sprites and level: holds the RooGame and declares the content,
 * update and draw steps each of them overrides.
 */
namespace ProjectRoo
{
	using Microsoft.Xna.Framework;

	public abstract class GameObject
	{
		protected GameObject(RooGame baseGame)
		{
			Game = baseGame;
		}

		public RooGame Game { get; private set; }

		public abstract void LoadContent();
		public abstract void UnloadContent();
		public abstract void Update(GameTime gameTime);
		public abstract void Draw(GameTime gameTime);

		public virtual void Dispose()
		{
		}
	}
}
