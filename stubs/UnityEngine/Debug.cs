// Stand-in for Unity's engine (UnityEngine.Debug), written from its callers: logs go to standard error;
// errors are also kept for the host (Host.Errors).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
            Engine.Errors.Add(Convert.ToString(message));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
            Engine.Errors.Add(exception.ToString());
        }
    }
}
