/*
 * One level-table row used by BoxFactory, which reads rows in table order. levelEnd 1 marks a
 * level's last row, platformCount is the box count at which the row ends, and the four rates are
 * type weights. coinRate is a percentage, and openCharacter is a character id or 0.
 */
using UnityEngine;

namespace Pixel
{
    public class GameLevelData : AbstractData
    {
        public readonly int id;
        public readonly int level;
        public readonly int levelEnd;
        public readonly int platformCount;
        public readonly float gmaeSpeed;
        public readonly int platformTypeRate1;
        public readonly int platformTypeRate2;
        public readonly int platformTypeRate3;
        public readonly int platformTypeRate4;
        public readonly int coinRate;
        public readonly int coinCount;

        public readonly int openCharacter;
        
        public GameLevelData()
        { }

        public override string GetKey()
        {
            return id.ToString();
        }
    }
}
