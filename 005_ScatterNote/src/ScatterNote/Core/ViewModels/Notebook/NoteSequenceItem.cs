/*
 * Bundles two notes with the connection between them, wrapping each interface value in its model
 * class. The parameterless constructor leaves all three null for the public setters to fill.
 */
using MobileCore.Core.Container;
using MobileCore.Core.Extensions;
using MobileCore.Core.Helpers;
using MobileCore.Core.Services.Interfaces;
using ScatterNote.Data.DataStores;
using ScatterNote.Data.Interfaces;
using ScatterNote.Data.Models;

namespace ScatterNote.Core.ViewModels.Notebook
{
    public class NoteSequenceItem
    {
        public NoteModel Note1 { get;  set; }
        public NoteModel Note2 { get;   set; }
        public ConnectionModel Connection { get; set; }

        public NoteSequenceItem() { }

        public NoteSequenceItem(INote note1, INote note2, 
            IConnection connection)
        {
            Note1 = new NoteModel(note1);
            Note2 = new NoteModel(note2);
            Connection = new ConnectionModel(connection);
        }
    }
}
