/*
 * Holds the package name and version as compile-time string constants.
 */
using System;

namespace AdvancedCommission
{
    public static class Version
    {
        public const string PkgName = "ADVCOMM";
        /// <summary>
        /// Other assemblies embed const values when compiled, so they need rebuilding after
        /// changes.
        /// </summary>
        public const string PkgVersion = "24R1.1.010.0011";
    }

}
