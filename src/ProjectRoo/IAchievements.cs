/*
 * Declares an achievement service that is initialized and awards achievements by name.
 */
namespace ProjectRoo
{
    public interface IAchievements
    {
        #region Methods

        void Award(string achievement);
        void Initialize();

        #endregion //Methods
    }
}
