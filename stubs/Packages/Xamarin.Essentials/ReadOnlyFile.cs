// Stand-in for Xamarin.Essentials: ReadOnlyFile, a file given to OpenFileRequest.
namespace Xamarin.Essentials
{
    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }
}
