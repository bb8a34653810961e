/*
 * Forwards handled exceptions to App Center Crashes as non-fatal error reports, with no extra
 * properties.
 */
using System;
using Microsoft.AppCenter.Crashes;
using MobileCore.Core.Services.Interfaces;
using Ninject;

namespace MobileCore.Core.Services
{
    public class ErrorService : IErrorService
    {
        public void ReportError(Exception ex)
        {
            Crashes.TrackError(ex);
        }
    }
}
