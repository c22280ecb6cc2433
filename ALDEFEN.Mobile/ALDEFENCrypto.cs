/*
 * Encrypts files with AES-256-GCM under a fresh random key and IV before uploading them through
 * the remote service, and decrypts downloaded bytes back to plaintext. The file key is wrapped
 * with RSA-OAEP, first for the uploading user and then for each user the server reports as lacking
 * a key; the IV and tag stored beside each wrapped key are shared, and only the wrapped key
 * differs. The GCM tag is kept apart from the ciphertext: encryption strips it off and decryption
 * appends it back before verifying. Decryption unwraps the file key with an RSA private key read
 * from a password-protected PEM, trying the user's own key pair before a room rescue key pair.
 * Failures in the password-based decryption path are logged, shown in an alert and turned into a
 * null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using System.IO;
using Newtonsoft.Json;
using ALDEFEN.SecureDataSpace.Client.Models;
using Xamarin.Forms;
using Convert = System.Convert;
using Environment = System.Environment;

namespace ALDEFEN.Mobile
{
	public class ALDEFENCrypto
	{
		/// <summary>
		/// Tag length in bits for GCM, so every tag is 16 bytes; the 16-byte tag arrays and the tag
		/// split below rely on that match.
		/// </summary>
		private const int MacSize = 128;
		/// <summary>
		/// 32 random bytes make an AES-256 key.
		/// </summary>
		private const int FileKeySize = 32;
		private const int IVSize = 12;

		// 500kb*
		private const int ChunkSize = 500000;

		private IRemoteService _remoteService;

		/// <summary>
		/// Resolves the remote service from the Xamarin.Forms DependencyService once; every server
		/// call in this class goes through it.
		/// </summary>
		public ALDEFENCrypto()
		{
			_remoteService = DependencyService.Get<IRemoteService>();
		}

		/// <summary>
		/// Returns the key base64-encoded; callers decode it straight back to bytes. A fresh key
		/// and IV for each upload keep a GCM nonce from being reused under the same key.
		/// </summary>
		public string GenerateFileKey()
		{
			var random = new SecureRandom();
			return Convert.ToBase64String(random.GenerateSeed(FileKeySize));
		}

		public string GenerateIV()
		{
			var random = new SecureRandom();
			return Convert.ToBase64String(random.GenerateSeed(IVSize));
		}

		public byte[] EncryptFileKey(byte[] fileKey, RsaKeyParameters publicKey)
		{
			// OAEP with SHA-256 as the hash, SHA-1 for MGF1 and no label; DecryptFileKey must use
			// the same digests or unwrapping fails.
			var engine = new OaepEncoding(new RsaEngine(), new Sha256Digest(), new Sha1Digest(), null);
			engine.Init(true, publicKey);

			return engine.ProcessBlock(fileKey, 0, fileKey.Length);

		}

		public byte[] DecryptFileKey(RsaPrivateCrtKeyParameters privateKey, string encryptedFileKey)
		{
			byte[] encryptedBytes = System.Convert.FromBase64String(encryptedFileKey);

			var engine = new OaepEncoding(new RsaEngine(), new Sha256Digest(), new Sha1Digest(), null);
			engine.Init(false, privateKey);

			// A wrong private key makes the padding check throw InvalidCipherTextException;
			// DecryptFile lets that reach its outer catch.
			return engine.ProcessBlock(encryptedBytes, 0, encryptedBytes.Length);

		}

		public RsaPrivateCrtKeyParameters DecryptPrivateKey(string encryptedPrivateKey, string password)
		{
			// Turns literal backslash-r-backslash-n text into real line breaks, so the PEM reader
			// sees header, body and footer on separate lines.
			var privateKey = encryptedPrivateKey.Replace("\\r\\n", Environment.NewLine);
			var passwordFinder = new Password(password.ToCharArray());
			var reader = new StringReader(privateKey);
			var pem = new PemReader(reader, passwordFinder);
			// A PEM holding an object of another type makes this cast throw InvalidCastException;
			// DecryptFile catches any exception from this method and keeps it as the failure
			// reason.
			return (RsaPrivateCrtKeyParameters) pem.ReadObject();
		}

		public RsaKeyParameters GetPublicKeyParameters(string publicKey)
		{
			var publicKeyPem = publicKey.Replace("\\r\\n", Environment.NewLine);
			var reader = new StringReader(publicKeyPem);
			var pem = new PemReader(reader);
			return (RsaKeyParameters) pem.ReadObject();
		}

		/// <summary>
		/// Streaming variant: one GCM cipher runs across all chunks, so the server receives one
		/// continuous ciphertext and the tag comes only from the last chunk. Returns null when the
		/// upload cannot start, a chunk fails or the key cannot be wrapped; cancellation tells the
		/// server to cancel, then throws OperationCanceledException.
		/// </summary>
		public async Task<FileData> EncryptAndUploadFile(Stream fileStream, int parentId, int parentRoomId, string fileName, IProgress<float> progress, CancellationToken cancellationToken = default(CancellationToken))
		{
			var iv = GenerateIV();
			var plainKey = Convert.FromBase64String(GenerateFileKey());
			var tag = new byte[16];
			var success = false;

			var cipher = new GcmBlockCipher(new AesEngine());
			var param = new AeadParameters(new KeyParameter(plainKey), MacSize, Convert.FromBase64String(iv));
			cipher.Init(true, param);

			// Announces the plaintext length, which equals the uploaded length because the tag is
			// kept out of the upload.
			var createFileUploadResponse = await _remoteService.InitFileUpload(parentId, fileName, Classification.Confidential, fileStream.Length, null).ConfigureAwait(false);

			if (createFileUploadResponse == null)
				return null;

			await Task.Run(async () =>
			{
				var currentChunkSize = Math.Min(ChunkSize, fileStream.Length);
				var offset = 0;
				long total = 0;
				while (offset < fileStream.Length)
				{
					if (cancellationToken.IsCancellationRequested)
					{
						await _remoteService.CancelFileUpload().ConfigureAwait(false);
						cancellationToken.ThrowIfCancellationRequested();
					}

					// Example: 1,200,000 bytes give chunks of 500000, 500000 and 200000 bytes,
					// sent as ranges 0-499999, 500000-999999 and 1000000-1199999.
					currentChunkSize = Math.Min(ChunkSize, fileStream.Length - offset);

					var chunk = new byte[currentChunkSize];
					// On encryption GetOutputSize adds the 16 tag bytes, so the last chunk's
					// buffer has room for what DoFinal writes.
					var encryptedChunk = new byte[cipher.GetOutputSize((int) currentChunkSize)];

					fileStream.Read(chunk, 0, (int) currentChunkSize);


					// GCM holds back a partial 16-byte block; because 500000 is a multiple of 16,
					// no earlier chunk leaves bytes buffered and outputLen equals the chunk
					// length.
					var outputLen = cipher.ProcessBytes(chunk, 0, chunk.Length, encryptedChunk, 0);

					// On the last chunk DoFinal flushes any held-back bytes and appends the tag;
					// for example, 200000 input bytes give 200016 bytes, whose last 16 are the
					// tag.
					if (offset + currentChunkSize == fileStream.Length)
					{
						cipher.DoFinal(encryptedChunk, outputLen);
						Array.Copy(encryptedChunk, encryptedChunk.Length - tag.Length, tag, 0, tag.Length);
						var encryptedBytesWithoutTag = new byte[encryptedChunk.Length - tag.Length];
						Array.Copy(encryptedChunk, encryptedBytesWithoutTag, encryptedBytesWithoutTag.Length);
						total += encryptedBytesWithoutTag.Length;
						// Limit is inclusive, hence the minus one.
						var range = new Range { Offset = offset, Limit = offset + encryptedBytesWithoutTag.Length - 1 };
						Log.Track("UploadFile", new Dictionary<string, string>() { {"Offset", offset.ToString()}, {"Limit", range.Limit.ToString()}});
						success = await _remoteService.UpdateFileUpload(encryptedBytesWithoutTag, range).ConfigureAwait(false);
					}
					else
					{
						// Without DoFinal the output is outputLen bytes; the tag room at the end stays
						// unsent.
						var encryptedBytes = new byte[outputLen];
						Array.Copy(encryptedChunk, encryptedBytes, outputLen);
						total += encryptedBytes.Length;
						// Using currentChunkSize here relies on outputLen matching it, as traced
						// above.
						var range = new Range { Offset = offset, Limit = offset + currentChunkSize - 1 };
						Log.Track("UploadFile", new Dictionary<string, string>() { { "Offset", offset.ToString() }, { "Limit", range.Limit.ToString() } });
						success = await _remoteService.UpdateFileUpload(encryptedBytes, range).ConfigureAwait(false);

					}

					// A failed chunk aborts the server-side upload; success stays false, so the
					// method returns null after the task.
					if (!success)
					{
						await _remoteService.CancelFileUpload().ConfigureAwait(false);
						return;
					}


					offset += (int)currentChunkSize;
					progress?.Report(100f * offset / fileStream.Length);
				}
			});

			// A zero-length stream never enters the loop, so success is still false here.
			if (!success)
				return null;

			var encryptedPlainKey = await GetEncryptedFileKey(plainKey).ConfigureAwait(false);

			if (encryptedPlainKey == null)
			{
				await _remoteService.CancelFileUpload().ConfigureAwait(false);
				return null;
			}

			FileKey fileKey = new FileKey()
			{
				InitialVector = iv,
				Tag = Convert.ToBase64String(tag),
				Key = Convert.ToBase64String(encryptedPlainKey),
				Version = "A"
			};

			var data = await _remoteService.FinalizeFileUpload(fileKey).ConfigureAwait(false);
			// Users who need access get their own wrapped copy once the file exists on the server.
			await UploadCryptoFileKeys(data, fileKey, plainKey).ConfigureAwait(false);

			return data;
		}

		/// <summary>
		/// Fetches the current user's key container and RSA-wraps the file key with its public key;
		/// returns null when no keys come back.
		/// </summary>
		public async Task<byte[]> GetEncryptedFileKey(byte[] plainKey)
		{
			var keyContainer = await _remoteService.GetUserKeys().ConfigureAwait(false);

			if (keyContainer == null)
				return null;

			return EncryptFileKey(plainKey, GetPublicKeyParameters(keyContainer.PublicKeyContainer.Key));
		}

		/// <summary>
		/// In-memory variant: encrypts the whole content at once, then sends ciphertext and FileKey
		/// together in one UploadFile call, followed by the per-user key sharing.
		/// </summary>
		public async Task<FileData> EncryptAndUploadFile(byte[] fileContent, int parentId, int parentRoomId, string fileName, IProgress<float> progress, CancellationToken cancellationToken = default(CancellationToken))
		{
			var iv = GenerateIV();
			var plainKey = Convert.FromBase64String(GenerateFileKey());
			var tag = new byte[16];

			// The out parameter replaces the array above, so only EncryptFile's tag reaches the
			// FileKey.
			var encryptedFile = EncryptFile(fileContent, Convert.FromBase64String(iv), plainKey, out tag);
			//make sure fileContent will be garbage collected in case of big files
			fileContent = null;

			var encryptedPlainKey = await GetEncryptedFileKey(plainKey).ConfigureAwait(false);

			FileKey fileKey = new FileKey()
			{
				InitialVector = iv,
				Tag = Convert.ToBase64String(tag),
				Key = Convert.ToBase64String(encryptedPlainKey),
				Version = "A"
			};

			var data = await _remoteService.UploadFile(parentId, fileName, 0, encryptedFile, progress, null, null, null, String.Empty, cancellationToken, fileKey).ConfigureAwait(false);
			await UploadCryptoFileKeys(data, fileKey, plainKey).ConfigureAwait(false);

			return data;
		}

		/// <summary>
		/// Does nothing when the upload returned no file data. Otherwise it wraps the same plain
		/// key with each listed user's public key and reuses the file's IV, tag and version, since
		/// the ciphertext is shared. All requests are posted in one batch.
		/// </summary>
		private async Task UploadCryptoFileKeys(FileData fileData, FileKey fileKey, byte[] plainKey)
		{
			if (fileData != null)
			{
				var missingKeysResponse = await GetAllPublicKeys(fileData.Id.Value).ConfigureAwait(false);
				if (missingKeysResponse != null)
				{
					var fileKeySetRequests = new List<UserFileKeySetRequest>();
					foreach (var user in missingKeysResponse.Users)
					{
						RsaKeyParameters publicKey = GetPublicKeyParameters(user.PublicKeyContainer.Key);
						var encryptedKey = EncryptFileKey(plainKey, publicKey);
						var userFileKey = new FileKey
						{
							InitialVector = fileKey.InitialVector,
							Tag = fileKey.Tag,
							Key = Convert.ToBase64String(encryptedKey),
							Version = fileKey.Version
						};
						fileKeySetRequests.Add(new UserFileKeySetRequest { FileId = fileData.Id.Value, UserId = user.UserId.Value, FileKey = userFileKey });

					}
					await _remoteService.PostFileKeys(fileKeySetRequests).ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// Returns the server's list of users whose key for this file is missing.
		/// </summary>
		private async Task<MissingKeysResponse> GetAllPublicKeys(int fileId)
		{
			return await _remoteService.GetMissingFileKeys(fileId).ConfigureAwait(false);
		}

		/// <summary>
		/// One-shot GCM encryption: the tag is copied out through the out parameter and only the
		/// ciphertext is returned. Example: 1000 input bytes give a 1016-byte buffer with the tag
		/// at bytes 1000-1015, and 1000 bytes are returned.
		/// </summary>
		public byte[] EncryptFile(byte[] decryptedFile, byte[] iv, byte[] plainKey, out byte[] tag)
		{

			tag = new byte[16];

			var cipher = new GcmBlockCipher(new AesEngine());
			var param = new AeadParameters(new KeyParameter(plainKey), MacSize, iv);
			cipher.Init(true, param);

			var encryptedFile = new byte[cipher.GetOutputSize(decryptedFile.Length)];

			try
			{
				var outputLen = cipher.ProcessBytes(decryptedFile, 0, decryptedFile.Length, encryptedFile, 0);
				cipher.DoFinal(encryptedFile, outputLen);
			}
			catch (InvalidCipherTextException ex)
			{
				Log.Write(ex, Xamarin.Insights.Severity.Error);
				// On this path tag keeps the zeroed array set above.
				return null;
			}


			//Copy the tag at the end of the ciphertext
			Array.Copy(encryptedFile, encryptedFile.Length - tag.Length, tag, 0, tag.Length);

			//Create an encryptedFile buffer with the proper size (minus the original tag size)
			var encryptedBytesWithoutTag = new byte[encryptedFile.Length - 16];

			//Copy the contents of the crytpedFile except the original uncorrect tag
			Array.Copy(encryptedFile, encryptedBytesWithoutTag, encryptedBytesWithoutTag.Length);

			return encryptedBytesWithoutTag;
		}


		/// <summary>
		/// Tries two routes to the file key. The user's own file key is unlocked with the user's
		/// key pair, and the room's file key with the room's rescue key pair; both private keys use
		/// the same password, and a file key is only tried with its matching pair.
		/// </summary>
		public async Task<byte[]> DecryptFile(byte[] encryptedFile, int fileId, string password, int roomId=-1)
		{
			//Try to find Crypto Keys of File
			CryptoKey fileKey = null;
			UserKeyPairContainer userKeyPair = null;

			CryptoKey userFileKey = null;
			UserKeyPairContainer userKeyPairContainer = null;

			byte[] decryptionKey = null;

			Exception exception = null;
			try
			{
				// If this call throws, the rescue key pair is not fetched either.
				fileKey = await _remoteService.GetDataRoomFileKey(fileId, rethrow: true).ConfigureAwait(false);
				userKeyPair = await _remoteService.GetRescueKeyPair(roomId).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				exception = ex;
			}
			try
			{
				userFileKey = await _remoteService.GetUserFileKey(fileId).ConfigureAwait(false);
				userKeyPairContainer = await _remoteService.GetUserKeys().ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				// Overwrites any exception from the first pair, so the log shows the latest fetch
				// failure.
				exception = ex;
			}

			if (userFileKey == null && fileKey == null)
			{
				Log.Write(exception, Xamarin.Insights.Severity.Warning);
				UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorCryptFileKeyNotFoundMessage, Branding.Texts.DecryptionFailedTitle, Branding.Texts.ButtonTextOK);
				return null;
			}
			if (userKeyPairContainer == null && userKeyPair == null)
			{
				Log.Write(exception, Xamarin.Insights.Severity.Warning);
				UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorCryptUserKeyNotFoundMessage, Branding.Texts.DecryptionFailedTitle, Branding.Texts.ButtonTextOK);
				return null;
			}

			try
			{
				byte[] decryptedStreamKeyBytes = null;
				CryptoKey streamKey = null;
				// The user's own pair runs first; the rescue pair is tried only if this yields no
				// key.
				if (userFileKey != null && userKeyPairContainer != null)
				{
					Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters userPrivateKey = null;
					try
					{
						userPrivateKey = DecryptPrivateKey(userKeyPairContainer.PrivateKeyContainer.Key, password);
					}
					catch (Exception ex)
					{
						exception = ex;
					}

					if (userPrivateKey != null)
					{
						// A success clears any earlier failure, so a working route is never
						// reported as a private-key error.
						exception = null;
						decryptedStreamKeyBytes = DecryptFileKey(userPrivateKey, userFileKey.Key);
						streamKey = userFileKey;
					}
				}
				if (decryptedStreamKeyBytes == null && fileKey != null && userKeyPair != null)
				{
					Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters privateKey = null;
					try
					{
						privateKey = DecryptPrivateKey(userKeyPair.PrivateKeyContainer.Key, password);
					}
					catch (Exception ex)
					{
						exception = ex;
					}
					if (privateKey != null)
					{
						exception = null;
						decryptedStreamKeyBytes = DecryptFileKey(privateKey, fileKey.Key);
						streamKey = fileKey;
					}
				}


				// Non-null only when no route produced a key; it then holds the last error from a
				// fetch or an unlock attempt.
				if (exception != null)
				{
					Log.Write(exception, Xamarin.Insights.Severity.Warning);
					UserDialogs.Instance.Alert(Branding.Texts.DecryptionFailedCantDecrpytPrivateKeyMessage, Branding.Texts.DecryptionFailedTitle, Branding.Texts.ButtonTextOK);
					return null;
				}

				if (decryptedStreamKeyBytes != null)
				{
					// IV and tag come from the same key record whose wrapped key was unlocked.
					return DecryptFile(encryptedFile, Convert.FromBase64String(streamKey.IV), Convert.FromBase64String(streamKey.Tag), decryptedStreamKeyBytes);
				}
				else
				{
					UserDialogs.Instance.Alert(Branding.Texts.DecryptionFailedCantDecryptFileKeyMessage, Branding.Texts.DecryptionFailedTitle, Branding.Texts.ButtonTextOK);
					return null;
				}

			}
			catch (Exception ex)
			{
				// Reached when, for example, RSA unwrapping or base64 decoding throws; the alert
				// uses the user-key message.
				Log.Write(ex, Xamarin.Insights.Severity.Error);
				UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorCryptUserKeyNotFoundMessage, Branding.Texts.DecryptionFailedTitle, Branding.Texts.ButtonTextOK);
				return null;
			}
		}

		/// <summary>
		/// Key here must be the already unwrapped AES key in base64; no RSA step is applied.
		/// </summary>
		public byte[] DecryptFile(byte[] encryptedFile, CryptoKey fileKey)
		{
			var iv = Convert.FromBase64String(fileKey.IV);
			var tag = Convert.FromBase64String(fileKey.Tag);
			var plainKey = Convert.FromBase64String(fileKey.Key);


			return DecryptFile(encryptedFile, iv, tag, plainKey);
		}

		public byte[] DecryptFile(byte[] encryptedFile, string iv, string tag, string plainKey)
		{
			var ivBytes = Convert.FromBase64String(iv);
			var tagBytes = Convert.FromBase64String(tag);
			var plainKeyBytes = Convert.FromBase64String(plainKey);


			return DecryptFile(encryptedFile, ivBytes, tagBytes, plainKeyBytes);
		}

		/// <summary>
		/// Reverses EncryptFile by appending the stored tag to the ciphertext, because the GCM
		/// decryptor reads the tag from the end of its input. GetOutputSize subtracts it again, so
		/// 1000 + 16 bytes in give 1000 bytes out. The tag must be 16 bytes to match MacSize.
		/// </summary>
		public byte[] DecryptFile(byte[] ciphertext, byte[] iv, byte[] tag, byte[] plainKey)
		{
			var cipher = new GcmBlockCipher(new AesEngine());
			var param = new AeadParameters(new KeyParameter(plainKey), MacSize, iv);
			cipher.Init(false, param);

			var cipherAndTag = ciphertext.Length + tag.Length;
			var cipherMixedAndTag = new byte[cipherAndTag];
			var plaintextFile = new byte[cipher.GetOutputSize(cipherMixedAndTag.Length)];

			// Since java adds the tag, always at the end of ciphertext we have to copy them as below.
			Array.Copy(ciphertext, cipherMixedAndTag, ciphertext.Length);
			Array.Copy(tag, 0, cipherMixedAndTag, ciphertext.Length, tag.Length);

			try
			{
				var outputLen = cipher.ProcessBytes(cipherMixedAndTag, 0, cipherMixedAndTag.Length, plaintextFile, 0);
				// DoFinal checks the tag; a wrong key, IV, tag or ciphertext throws
				// InvalidCipherTextException, and the method returns null.
				cipher.DoFinal(plaintextFile, outputLen);
			}
			catch (InvalidCipherTextException ex)
			{
				Log.Write(ex, Xamarin.Insights.Severity.Error);
				UserDialogs.Instance.Alert(Branding.Texts.CryptFileDecryptionFailedMessage, Branding.Texts.DecryptionFailedTitle, Branding.Texts.ButtonTextOK);
				return null;
			}
			return plaintextFile;
		}
	}
}
