/*
 * Scopes a busy indicator with using: construction raises the handler's operation counter and sets
 * IsBusy, and disposal lowers it. IsBusy clears only when the count reaches zero, so overlapping
 * scopes on one handler stay busy until the last one ends.
 */
using MobileCore.Core.Helpers;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;
using System;

namespace MobileCore.Core.Helpers
{
    public class Busy : IDisposable
    {
        private readonly IBusyHandler busyHandler;
        private bool disposedValue;

        public Busy(IBusyHandler busyHandler, string callingMethod = "")
        {
            this.busyHandler = busyHandler;
            // Math.Max lifts the counter to at least 1, even if it had gone negative.
            this.busyHandler.OperationCounter = Math.Max(1, this.busyHandler.OperationCounter + 1);
            this.busyHandler.IsBusy = true;
        }

        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Clamped at 0, so extra decrements cannot drive the count below zero; the
                    // disposedValue guard makes a second Dispose do nothing.
                    this.busyHandler.OperationCounter = Math.Max(0, this.busyHandler.OperationCounter - 1);
                    if (this.busyHandler.OperationCounter <= 0)
                    {
                        this.busyHandler.IsBusy = false;
                    }
                }

                disposedValue = true;
            }
        }

        // This code was added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }

        #endregion
    }
}
