/*
 * IsIphoneX always returns false, whatever device runs the code.
 */
using UnityEngine;

namespace Com.Obdalio.Helper
{
    public class DeviceHelper
    {
        public DeviceHelper()
        {
        }

        public static bool IsIphoneX()
        {
            return false;
        }
    }
}
