/*
 * Holds the topmost presenter through a weak reference; BaseActivity sets it on every resume.
 */
using System;
using MobileCore.Core.Services.Interfaces;

namespace MobileCore.Droid
{
    public interface IApp
    {
        WeakReference<IScreenPresentationHandler> GetTopPresenter();
        void SetTopPresenter(IScreenPresentationHandler topPresenter);
    }
}
