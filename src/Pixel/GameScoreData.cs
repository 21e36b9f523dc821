/*
 * Score-table row keyed by id, holding combo thresholds, a multiplier and point values. Its
 * readonly fields stay 0 unless reflection fills them, since the constructor sets none.
 */
using UnityEngine;

namespace Pixel
{
    public class GameScoreData : AbstractData
    {
        public readonly int id;
        public readonly int superCleanCount;
        public readonly int ScoreUpMultiple;
        public readonly int cleanComboCount;
        public readonly int ultraCleanScore;
        public readonly int bounceScore;
        public readonly int cleanScore;
        public readonly int jumpingScore;
        public readonly int highJumpingScore;

        public GameScoreData()
        { }

        public override string GetKey()
        {
            return id.ToString();
        }
    }
}
