// Stand-in for the Daldevel.Utils library.
using System;

namespace Daldevel.Utils
{
    public static class EnvironmentUtils
    {
        public static string MachineName => Environment.MachineName;

        public static string UserName => Environment.UserName;
    }
}
