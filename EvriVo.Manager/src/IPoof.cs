/*
 * Lets an owner poll whether a poof effect has finished.
 */
namespace EvriVo.Manager
{
    public interface IPoof
    {
        bool IsPoofComplete { get;}
    }
}
