/*
 * Lets view models hide the soft keyboard; BaseActivity implements it.
 */
namespace MobileCore.Core.Services.Interfaces
{
    public interface IKeyboardHandler
    {
        void HideKeyboard();
    }
}
