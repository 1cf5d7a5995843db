namespace BrawlBoxBubbles
{
    /// <summary>
    /// Bits 22-26 of the hitbox flags.
    /// </summary>
    public enum HitboxType
    {
        Typeless, Head, Body, Butt, Punch, Elbow, Kick, Knee, Throwing, Weapon, Sword, Hammer,
        Explosive, Spin, Bite, Magic, PK, Bow, NullHead, Bat, Umbrella, Pikmin, Water, Whip, Tail,
        Energy
    }
}
