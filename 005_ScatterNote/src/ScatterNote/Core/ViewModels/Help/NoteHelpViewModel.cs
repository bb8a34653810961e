/*
 * Help slides for the note editor: four slides using color1 to color4 in order, describing the
 * Name, Detail, Notes and Back controls.
 */
using MobileCore.Core.Container;

namespace ScatterNote.Core.ViewModels.Help
{
    public class NoteHelpViewModel : ScatterNoteHelpViewModel
    {
        /// <summary>
        /// Resolved from the container on every access.
        /// </summary>
        public static NoteHelpViewModel Instance => DependencyContainer.Get<NoteHelpViewModel>();

        protected override void AddSlides()
        {
            AddSlide(color1, "notename", "Name", "This is the name of your note or connection, which is displayed on it's card in the Notebook screen");
            AddSlide(color2, "notedetail", "Detail", "This is a short description of the item, up to 100 characters. This is used by the AI for text generation");
            AddSlide(color3, "notenotes", "Notes", "This is a free-text field where you can write down your thoughts on this topic");
            AddSlide(color4, "noteback", "Back", "Once you are done, hit the Back button to save your changes and navigate back to the Notebook screen");
        }
    }
}
