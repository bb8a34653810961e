/*
 * Queues an action to run on the main thread without waiting for it.
 */
using System;

namespace MobileCore.Core.Services.Interfaces
{
    public interface IMainThreadService {
        void BeginInvokeOnMainThread(Action action);
    }
}
