/*
 * The two results a finished game can end with: a win or a loss.
 */
namespace EvriVo.Manager
{
    public enum GameOverState
    {
        WIN,
        LOSE
    }
}
