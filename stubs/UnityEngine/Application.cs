// Stand-in for Unity's engine (UnityEngine.Application), written from its callers. The data folder is
// set by the host (Host.PersistentDataPath).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string DataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static string persistentDataPath
        {
            get { return DataPath; }
        }
    }
}
