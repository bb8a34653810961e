/*
 * Reduced view of a note carrying only its Id, its X/Y coordinates and its pinned flag. It
 * implements no interface and has no Copy, so it is filled only by the INote constructor or by
 * setting properties.
 */
using Plugin.CloudFirestore;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;

namespace ScatterNote.Data.Models
{
    public class NotePositionModel
    {
        [Id] public string Id { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public bool Pinned { get; set; }

        public NotePositionModel()
        {
                
        }

        public NotePositionModel(INote note)
        {
            Id = note.Id;
            X = note.X;
            Y = note.Y;
            Pinned = note.Pinned;
        }  
    }
}
