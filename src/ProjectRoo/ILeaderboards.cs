/*
 * Declares a leaderboard service that accepts an integer score for a named leaderboard.
 */
namespace ProjectRoo
{
    public interface ILeaderboards
    {
        #region Methods

        void SubmitScore(string leaderboard, int score);

        #endregion //Methods
    }
}
