using System;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// Camera checks used before camera uploads; GetCreationDate reads the capture time of the file
    /// at path.
    /// </summary>
    public interface ICameraHelper
    {
        bool IsCameraEnabled();

        bool IsAccessToCamera();

        DateTime GetCreationDate(string path);
    }
}
