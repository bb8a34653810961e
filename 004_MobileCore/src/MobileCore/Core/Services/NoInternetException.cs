/*
 * View models catch this to alert the user without reporting an error.
 */
using System;

namespace MobileCore.Core.Services
{
    public class NoInternetException : Exception
    {
        public NoInternetException(string message) : base(message)
        {
        }
    }
}
