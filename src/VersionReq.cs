/*
 * Exposes the plugin's build version string as a static field, read without an instance.
 */
using System;

namespace TalvaRel
{
    public class Version
    {
        public static string version = "2022.08.08.1654";
    }
}
