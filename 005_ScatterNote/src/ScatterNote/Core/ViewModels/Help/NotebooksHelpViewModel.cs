/*
 * Help slides for the notebook list screen: six slides coloured color1 to color4 and then color1
 * and color2 again.
 */
using MobileCore.Core.Container;

namespace ScatterNote.Core.ViewModels.Help
{
    public class NotebooksHelpViewModel : ScatterNoteHelpViewModel
    {
        /// <summary>
        /// Resolved from the container on every access.
        /// </summary>
        public static NotebooksHelpViewModel Instance => DependencyContainer.Get<NotebooksHelpViewModel>();

        protected override void AddSlides()
        {
            AddSlide(color1, "notebooksfab", "Create Notebooks", "Use the floating action button to create a new notebook");
            AddSlide(color2, "notebookscreate", "New Notebook", "Enter the name and select a background color for your new notebook");
            AddSlide(color3, "notebooksfavorite", "Favorite Button", "Notebooks are sorted by favorites first, then alphabetically by name");
            AddSlide(color4, "notebooksedit", "Edit A Notebook", "Use the pen button to edit a notebook");
            AddSlide(color1, "notebookstap", "View Notebook", "Tap the notebook item to navigate to the Notebook screen");
            AddSlide(color2, "notebookssubscription", "Trial & Subscription", "Premium Subscription allows unlimited notebooks!");
        }
    }
}
