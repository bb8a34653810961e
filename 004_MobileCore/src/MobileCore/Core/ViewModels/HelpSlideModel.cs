/*
 * Holds one help slide's colour, image, title and message; only Selected raises change
 * notifications, so it alone updates bound views when toggled.
 */
using MobileCore.Data;
namespace MobileCore.Core.ViewModels
{
    public class HelpSlideModel : BaseReactiveModel
    {
        private bool selected;
        public string Color { get; set; }
        public string Image { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public bool Selected
        {
            get => selected;
            set
            {
                SetProperty(ref selected, value);
            }
        }
        /// <summary>
        /// All four display values are set once here.
        /// </summary>
        public HelpSlideModel(string color, string image, string title, string message)
        {
            Color = color;
            Image = image;
            Title = title;
            Message = message;
        }
    }
}
