using System;

namespace Lanravan
{
    /// <summary>
    /// The operating system and runtime as one line of text, for the system log.
    /// </summary>
    public static class OSInfo
    {
        public static string FullInfo()
        {
            Type mono = Type.GetType("Mono.Runtime");
            string runtime = mono == null ? ".NET " + Environment.Version
                : "Mono " + mono.GetMethod("GetDisplayName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)?.Invoke(null, null);
            return Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " (64 Bit)" : " (32 Bit)") + ", " + runtime;
        }
    }
}
