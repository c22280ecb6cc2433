/*
 * Declares three service contracts: one for announcing a document change, one for opening a video
 * item in a player, and one for turning image bytes into a thumbnail of a given size. It also
 * declares the four modes a PIN check can run in, and defines no behaviour of its own.
 */
using System;
using System.Threading.Tasks;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public interface IDocumentProviderService
    {
        void NotifyChange();
    }

    public interface INavigationService
    {
        void NavigateToVideoPlayer(VideoItem item);
    }

    public interface IThumbnailService
    {
        String Path { get; }
        Task<byte[]> GetThumbnail(byte[] bytes, int size);
    }

    public enum PinValidationMode
    {
        New, 
        Edit,
        Validate, 
        Disable
    };
}
