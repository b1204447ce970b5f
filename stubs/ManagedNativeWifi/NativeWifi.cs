// Stand-in for the ManagedNativeWifi package (the Windows Wi-Fi API), which is
// not served here: it stands in for the PC's Wi-Fi radio. The visible networks
// are the names in the environment variable STUB_WIFI_SSIDS, separated by ';',
// none when it is unset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManagedNativeWifi
{
    public class AvailableNetworkPack
    {
        public AvailableNetworkPack(string ssid)
        {
            Ssid = ssid;
        }

        public string Ssid { get; }
    }

    public static class NativeWifi
    {
        public static IEnumerable<AvailableNetworkPack> EnumerateAvailableNetworks()
        {
            string names = Environment.GetEnvironmentVariable("STUB_WIFI_SSIDS") ?? "";
            return names.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(name => new AvailableNetworkPack(name.Trim()))
                .ToList();
        }
    }
}
