/*
 * Exposes a method that takes a FileInfo and returns without acting on it.
 */
using System.IO;

namespace FindBookLite.AppCode
{
    public class CameraCall
    {
        public void StartCameraDialog(System.IO.FileInfo file)
        {
        }
    }
}
