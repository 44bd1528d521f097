/*
 * Exception type adding nothing to Exception, thrown to mark a user-cancelled connection.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class UserCancelConnectionException : Exception
    {
    }
}
