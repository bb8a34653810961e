/*
 * Help slides for the notebook board screen: ten slides, with colours cycling color1 to color5
 * twice, in the order shown.
 */
using System;
using MobileCore.Core.Container;

namespace ScatterNote.Core.ViewModels.Help
{
    public class NotebookHelpViewModel : ScatterNoteHelpViewModel
    {
        /// <summary>
        /// Resolved from the container on every access.
        /// </summary>
        public static NotebookHelpViewModel Instance => DependencyContainer.Get<NotebookHelpViewModel>();

        protected override void AddSlides()
        {
            AddSlide(color1, "notebookfab", "Create Note", "Use the floating action button to create a new note. Here you can set the Name, Detail, and Color of the note. The Detail is required by the AI!");
            AddSlide(color2, "notebookconnect", "Connect Notes", "Drag & hold a note onto another for a second to create a connection between those notes.");
            AddSlide(color3, "notebookdisconnect", "Disconnect Notes", "Drag & hold connected notes to disconnect them.");
            AddSlide(color4, "notebookpan", "Pan Camera", "Drag an empty part of the screen to pan the camera");
            AddSlide(color5, "notebookpinch", "Zoom In/Out", "Pinch the screen to zoom in/out");
            AddSlide(color1, "notebookreset", "Reset View", "Use the reset button to view the whole notebook");
            AddSlide(color2, "notebookselect", "Note Selection", "Tap a note or connection to highlight the note and it's connected items, as well as the quick view");
            AddSlide(color3, "notebookedit", "Edit Note", "Double tap a note or connection to open the Editor window. You can also use the \"Edit\" button from the quick view");
            AddSlide(color4, "notebooktextgen", "Text Generation", "Once you have several connected notes, use the typewriter icon. Make sure the Detail section of every item is filled out!");
            // Uses the same slide key, "notebookssubscription", as the last slide in
            // NotebooksHelpViewModel.
            AddSlide(color5, "notebookssubscription", "Trial & Subscription", "Premium Subscription allows unlimited notes!");
        }
    }
}
