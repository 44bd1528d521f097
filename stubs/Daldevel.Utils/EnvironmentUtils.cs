// Stand-in for the Daldevel.Utils library: the machine and user names.
using System;

namespace Daldevel.Utils
{
    public static class EnvironmentUtils
    {
        public static string MachineName => Environment.MachineName;

        public static string UserName => Environment.UserName;
    }
}
