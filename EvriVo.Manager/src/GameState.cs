/*
 * Game states that the buttons and tiles read from "GameStateChanged" messages to decide what they
 * draw and send.
 */
namespace EvriVo.Manager
{
    public enum GameState
    {
        ACTIVE,
        PAUSED,
        OVER
    }
}
