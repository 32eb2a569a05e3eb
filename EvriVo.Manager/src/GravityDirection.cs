/*
 * Gravity directions for a cell; gravity maps return NONE for positions outside their arrays.
 */
namespace EvriVo.Manager
{
    public enum GravityDirection
    {
        UP,
        RIGHT,
        DOWN,
        LEFT,
        NONE
    }
}
