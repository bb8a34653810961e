using System;
using System.IO;

namespace ScatterNote.Data
{
    /// <summary>
    /// Paths used by the data layer; DatabaseName is recomputed on every read.
    /// </summary>
    public static class Constants
    {
        // the local database in the device's data folder
        public static string DatabaseName => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ScatterNote.db");
    }
}
