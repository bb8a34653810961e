/*
 * Takes exceptions for reporting; the implementation decides where they go.
 */
using System;

namespace MobileCore.Core.Services.Interfaces
{
    public interface IErrorService
    {
        void ReportError(Exception ex);
    }
}
