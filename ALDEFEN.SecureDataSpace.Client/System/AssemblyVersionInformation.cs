/*
 * Holds the library version as a compile-time constant string.
 */
namespace System
{
    internal static class AssemblyVersionInformation
    {
        internal const string Version = "4.0.1";
    }
}
