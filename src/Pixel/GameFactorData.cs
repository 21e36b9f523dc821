/*
 * Table row of general tuning values, keyed by id. The constructor sets no fields, so each
 * readonly field stays 0 unless reflection fills it.
 */
using UnityEngine;

namespace Pixel
{
    public class GameFactorData : AbstractData
    {
        public readonly int id;
        public readonly int characterPrice;
        public readonly int adsInterstitialCount;
        public readonly int rewardTime;
        public readonly int rewardValue;

        public GameFactorData()
        { }

        public override string GetKey()
        {
            return id.ToString();
        }
    }
}
