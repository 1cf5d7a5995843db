namespace BrawlBoxBubbles
{
    /// <summary>
    /// Bits 0-4 of the hitbox flags. Values without a name print as their number.
    /// </summary>
    public enum HitboxEffect
    {
        Normal, None, Slash, Electric, Freezing, Flame, Coin, Reverse, Trip, Sleep,
        Bury = 11, Stun,
        Flower = 14,
        Grass = 17, Water, Darkness, Paralyze, Aura, Plunge, Down, Flinchless
    }
}
