// Stand-in for BelneLor's NativePluginProxy (the project's native device plugin).
using System.Globalization;

namespace BelneLor
{
    public class NativePluginProxy
    {
        private static NativePluginProxy _instance;

        public static NativePluginProxy Instance
        {
            get { return _instance ?? (_instance = new NativePluginProxy()); }
        }

        public void Initialize()
        {
        }

        public string GetCountryCode()
        {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName;
        }
    }
}
