/*
 * Decrypts file bytes using a file id, an encryption password and a parent room id, and encrypts a
 * stream into an upload under a parent, reporting progress and observing cancellation.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.Mobile
{
    public interface ITripleCrypt
    {
        Task<byte[]> DecryptFile(byte[] file, int fileId, string encryptionPassword, int parentRoomId);

        Task<FileData> EncryptFile(Stream fileStream, int parentId, int parentRoomId, string fileName, 
            System.IProgress<float> progress, CancellationToken cancellationToken = default(CancellationToken));
    }
}
