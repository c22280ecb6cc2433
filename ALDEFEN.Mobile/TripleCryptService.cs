/*
 * Checks arguments and then hands encryption and decryption to a new ALDEFENCrypto instance on
 * each call. Invalid arguments throw before the try block and reach the caller. Any exception from
 * the crypto work is logged and turned into a null result instead.
 */
using ALDEFEN.Mobile;
using ALDEFEN.SecureDataSpace.Client.Models;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
	/// <summary>
	/// Thin wrapper over ALDEFENCrypto that checks arguments first and logs crypto failures
	/// instead of passing them on.
	/// </summary>
	public class TripleCryptService : ITripleCrypt
	{
		public TripleCryptService()
		{
            remoteService = DependencyService.Get<IRemoteService>();
        }

        /// <summary>
        /// Returns the decrypted bytes, or null if ALDEFENCrypto throws. encryptionPassword and
        /// parentRoomId are passed on without being checked.
        /// </summary>
        public async Task<byte[]> DecryptFile(byte[] file, int fileId, string encryptionPassword, int parentRoomId)
        {
            if (file == null)
            {
                throw new ArgumentNullException("encryptedFile");
            }

            if (fileId <= 0)
            {
                throw new ArgumentNullException("fileId");
            }

            try
            {
                // Because of ConfigureAwait(false), the continuation may run off the UI thread, so
                // callers must switch back before touching views.
                return await new ALDEFENCrypto().DecryptFile(file, fileId, encryptionPassword, parentRoomId).ConfigureAwait(false);
            }
            catch (System.Exception ex)
            {
                Log.Write(ex, Xamarin.Insights.Severity.Error, "DecryptFile");
            }

            return null;
        }

        private IRemoteService remoteService;

        /// <summary>
        /// Both ids must be positive and the file name must not be blank. If the crypto code
        /// honours the token, a cancelled upload is logged and returns null rather than throwing to
        /// the caller.
        /// </summary>
        public async Task<FileData> EncryptFile(Stream fileStream, int parentId, int parentRoomId, string fileName, IProgress<float> progress, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }

            if (parentId <= 0)
            {
                throw new ArgumentNullException("parentId");
            }

            if (parentRoomId <= 0)
            {
                throw new ArgumentNullException("parentRoomId");
            }

            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            try
            {
                return await new ALDEFENCrypto().EncryptAndUploadFile(fileStream, parentId, parentRoomId, fileName, progress, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Write(ex, Xamarin.Insights.Severity.Error, "EncryptFile");
            }

            return null;
        }
    }
}
