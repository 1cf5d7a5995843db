/*
 * Maps a hitbox type or effect to a colour by using the enum's integer value as an index into a
 * fixed table. Both getters share one bounds-checked lookup, so a value with no entry gives a
 * colour rather than an exception.
 */
using BrawlLib.OpenGL;

namespace BrawlBoxBubbles
{
    /// <summary>
    /// Colours of the hitbox types and effects, as red, green and blue from 0 to 255. Values past
    /// the end of a table are drawn white.
    /// </summary>
    public static class TypesEffects
    {
        /// <summary>
        /// There is one entry per HitboxType value, 26 in all, in declaration order, so Punch (4)
        /// gives (255, 255, 0). The type field spans five bits, so values 26 to 31 have no entry
        /// and come back white.
        /// </summary>
        private static readonly Vector3[] typeColours =
        {
            new Vector3(255, 0, 0), new Vector3(255, 128, 0), new Vector3(255, 192, 64), new Vector3(192, 128, 64),
            new Vector3(255, 255, 0), new Vector3(192, 192, 0), new Vector3(255, 64, 128), new Vector3(192, 64, 128),
            new Vector3(128, 0, 255), new Vector3(128, 128, 128), new Vector3(192, 224, 255), new Vector3(96, 64, 32),
            new Vector3(255, 96, 0), new Vector3(0, 255, 255), new Vector3(255, 160, 160), new Vector3(160, 0, 255),
            new Vector3(255, 0, 255), new Vector3(160, 96, 0), new Vector3(64, 64, 64), new Vector3(224, 192, 128),
            new Vector3(255, 128, 192), new Vector3(128, 255, 0), new Vector3(0, 96, 255), new Vector3(128, 64, 0),
            new Vector3(255, 224, 160), new Vector3(0, 255, 128)
        };

        /// <summary>
        /// There are 25 entries, for effect values 0 to 24. The unnamed values 10, 13, 15 and 16
        /// hold white, like Normal at 0, and Flinchless at 24 is black. Values 25 to 31, which the
        /// five-bit field allows, have no entry.
        /// </summary>
        private static readonly Vector3[] effectColours =
        {
            new Vector3(255, 255, 255), new Vector3(128, 128, 128), new Vector3(192, 192, 255), new Vector3(255, 255, 0),
            new Vector3(128, 224, 255), new Vector3(255, 96, 0), new Vector3(255, 215, 0), new Vector3(0, 255, 192),
            new Vector3(160, 96, 32), new Vector3(192, 128, 255), new Vector3(255, 255, 255), new Vector3(128, 80, 32),
            new Vector3(255, 255, 128), new Vector3(255, 255, 255), new Vector3(255, 128, 192), new Vector3(255, 255, 255),
            new Vector3(255, 255, 255), new Vector3(0, 192, 0), new Vector3(0, 128, 255), new Vector3(96, 0, 128),
            new Vector3(255, 255, 160), new Vector3(96, 192, 255), new Vector3(64, 64, 0), new Vector3(192, 0, 64),
            new Vector3(0, 0, 0)
        };

        public static Vector3 getTypeColour(HitboxType type)
        {
            return colour(typeColours, (int)type);
        }

        public static Vector3 getEffectColour(HitboxEffect effect)
        {
            return colour(effectColours, (int)effect);
        }

        private static Vector3 colour(Vector3[] table, int i)
        {
            // Both bounds are checked, so a negative value cast into either enum also gives white.
            return i >= 0 && i < table.Length ? table[i] : new Vector3(255, 255, 255);
        }
    }
}
