/*
 * Holds one tray notification; published dictionaries fill it by matching key names to properties.
 */
namespace Core.Models
{
    public class TrayAppNotification
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public int TimeOut { get; set; }
        public int Icon { get; set; }
    }
}
