namespace TrayApp.Interfaces
{
    public interface ILogExporter
    {
        /// <summary>
        /// Zips a copy of the log folder into the user's documents folder and returns the archive's path.
        /// </summary>
        string Export();
    }
}
