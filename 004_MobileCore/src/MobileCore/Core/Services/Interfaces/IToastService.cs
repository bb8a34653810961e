/*
 * Shows a short message to the user as a toast.
 */
using System;

namespace MobileCore.Core.Services.Interfaces
{
    public interface IToastService {
        void ShowToast(String message);
    }
}
