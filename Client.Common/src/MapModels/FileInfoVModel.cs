/*
 * Holds one writable string, FileNameComplete, and nothing else.
 */
namespace Client.MapModels
{
    public class FileInfoVModel
    {
        public string FileNameComplete { get; set; }
    }
}
