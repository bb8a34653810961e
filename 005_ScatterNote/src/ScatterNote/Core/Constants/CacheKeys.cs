/*
 * Fixed string keys for cached values. Each value equals its field name, so the keys stay distinct
 * as long as the field names differ.
 */
namespace ScatterNote.Core.Constants
{
    public static class CacheKeys
    {
        public const string NotebookIdKey = "NotebookIdKey";
        public const string NotebookColorKey = "NotebookColorKey";
        public const string NoteIdKey = "NoteIdKey";
        public const string ConnectionIdKey = "ConnectionIdKey";
        public const string NotebookSequenceKey = "NotebookSequenceKey";
        public const string SequenceKey = "SequenceKey";
    }
}
