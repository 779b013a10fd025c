// Stand-in for Plugin.DeviceInfo (Xam.Plugin.DeviceInfo), which no registry here serves: the
// device's id is this machine's own, its host name.
using System;

namespace Plugin.DeviceInfo
{
    public class CrossDeviceInfo
    {
        public static CrossDeviceInfo Current { get; } = new CrossDeviceInfo();

        public string Id => Environment.MachineName;
    }
}
