/*
 * The game's achievement service: each award slides its image up in the game's own
 * AchievementToast.
 */
namespace ProjectRoo.Ouya
{
	public class Achievements : IAchievements
	{
		private readonly RooGame game;
		private AchievementToast toast;
		private SpriteSheet images;

		public Achievements(RooGame game)
		{
			this.game = game;
		}

		public void Initialize()
		{
			// RooGame calls this once its own components are initialized, so the toast is
			// initialized here.
			toast = new AchievementToast(game);
			toast.Initialize();
			game.Components.Add(toast);
			images = game.Loader.Load("Achievements");
		}

		public void Award(string achievement)
		{
			toast.EnqueueAchievement(spriteFrame: images.Sprite(achievement));
		}
	}
}
