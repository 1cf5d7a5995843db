/*
 * Three styles for drawing a hitbox; the example program draws each one.
 */
namespace BrawlBoxBubbles
{
    public enum DrawStyle
    {
        Plain,
        Melee,
        Brawl
    }
}
