/*
 * Builds the executing assembly's four-part version string from its full display name.
 */
using System;

using System.Reflection;

namespace GameOfLife.Life
{
    class CVersion
    {
        static public string Get()
        {
            string retval = "";

            Assembly assemblyInfo = Assembly.GetExecutingAssembly();

            string[] parts = assemblyInfo.FullName.Split(',');
            string version = parts[1].Split('=')[1];
            parts = version.Split('.');

            retval = parts[0] + "." + parts[1] + "." + parts[2] + "." + parts[3];

            return retval;
        }
    }
}
