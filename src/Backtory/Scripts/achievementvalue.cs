/*
 * A serializable pair of an achievement and an integer amount, with a parameterless constructor
 * alongside.
 */
using System;

namespace Core.Lib.Ahora
{
    [Serializable]
    public class achievementvalue
    {
        public Achievementvar key;
        public int value;
        public achievementvalue()
        {
        }
        public achievementvalue(Achievementvar achievement, int amount)
        {
            key = achievement;
            value = amount;
        }
    }
}
