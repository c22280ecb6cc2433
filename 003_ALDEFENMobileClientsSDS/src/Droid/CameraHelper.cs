using System;
using System.IO;
using Android.Content.PM;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using ALDEFEN.Mobile.Clients.SDS;
using Xamarin.Forms;
using Uri = Android.Net.Uri;


namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    public class CameraHelper : ICameraHelper
    {
        public CameraHelper()
        {
        }

        public bool IsCameraEnabled()
        {
            return IsAccessToCamera();
        }

        /// <summary>
        /// Reports only whether camera permission is currently granted; it never requests it.
        /// </summary>
        public bool IsAccessToCamera()
        {
            var result = ContextCompat.CheckSelfPermission(Forms.Context, Android.Manifest.Permission.Camera);

            if (result != Permission.Granted)
            {
                return false;
            }

            return true;
        }

        public DateTime GetCreationDate(string path)
        {
            return File.GetCreationTime(path);
        }
    }
}
