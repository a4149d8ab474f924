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
        public achievementvalue(Achievementvar varuse, int v)
        {
            key = varuse;
            value = v;
        }
    }
}
