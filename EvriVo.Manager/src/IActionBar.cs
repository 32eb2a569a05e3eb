namespace EvriVo.Manager
{
    /// <summary>
    /// The action bar that holds the play/pause, reshuffle and endless buttons.
    /// </summary>
    public interface IActionBar
    {
    }
}
