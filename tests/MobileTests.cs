/*
 * Tests the shared mobile library's crypto, its SQLite repositories and its settings, with the
 * app's services reached through Xamarin.Forms' DependencyService. The static constructor prepares
 * the platform services DependencyService needs and registers a database whose file path can be
 * swapped. It also registers a remote-service proxy whose answers are set by method name, and
 * points the app data variable at a temporary directory. NewDatabase gives each repository test an
 * empty database with its schema, and RegisterAppServices is the setup other test classes call
 * before they open app pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Data;
using ALDEFEN.Mobile.Helpers;
using ALDEFEN.Mobile.Models;
using ALDEFEN.Mobile.PageModels;
using ALDEFEN.SecureDataSpace.Client.Models;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>
    /// The shared mobile library (001): its crypto, its repositories on a real SQLite file and
    /// its settings. The app's services are reached through DependencyService, as on the phone.
    /// </summary>
    public class MobileTests
    {
        /// <summary>
        /// Static field initialisers run before this body, so Database and RemoteService are
        /// already built when they are registered here.
        /// </summary>
        static MobileTests()
        {
            // DependencyService needs the platform's assembly list; nothing else of it is used
            // here. A platform another test has set up stays.
            try
            {
                // Reading the property throws InvalidOperationException while no platform has been
                // set, which is the only case that installs the proxy.
                _ = Device.PlatformServices;
            }
            catch (InvalidOperationException)
            {
                // Of this proxy, DependencyService uses only GetAssemblies; any other call gets
                // the by-name answers of Answers.
                Device.PlatformServices = DispatchProxy.Create<IPlatformServices, Answers>();
            }
            DependencyService.RegisterSingleton<IDatabase>(Database);
            DependencyService.RegisterSingleton(RemoteService);
            // The app data variable points at a new empty temporary directory for this test run.
            Environment.SetEnvironmentVariable("ALDEFEN_APP_DATA", Directory.CreateTempSubdirectory().FullName);
        }

        static readonly TestDatabase Database = new TestDatabase();

        /// <summary>
        /// Every call on this remote service goes through Answers.Invoke, so tests control its
        /// results through Answers.Results.
        /// </summary>
        static readonly IRemoteService RemoteService = DispatchProxy.Create<IRemoteService, Answers>();

        /// <summary>
        /// Answers a call by method name; other calls get a finished task with no result.
        /// </summary>
        public class Answers : DispatchProxy
        {
            /// <summary>
            /// Shared by every proxy and keyed by method name alone, so overloads share one answer,
            /// and a test must set an entry before the call that reads it.
            /// </summary>
            public static readonly Dictionary<string, object> Results = new Dictionary<string, object>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == nameof(IPlatformServices.GetAssemblies))
                    return AppDomain.CurrentDomain.GetAssemblies();
                // A name with no entry leaves result null.
                Results.TryGetValue(method.Name, out var result);
                var type = method.ReturnType;
                // For a Task<T> return, Task.FromResult<T> is built by reflection; for example,
                // Task<UserKeyPairContainer> with no entry becomes a finished task whose result is
                // null.
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                    return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(null, new[] { result });
                // A plain Task gets an already finished task, and any other return type gets the
                // stored object as it is.
                return type == typeof(Task) ? Task.CompletedTask : result;
            }
        }

        class TestDatabase : IDatabase
        {
            /// <summary>
            /// Not read-only, because NewDatabase swaps it to a new file.
            /// </summary>
            public string Path = System.IO.Path.GetTempFileName();

            /// <summary>
            /// A new connection is opened on the current path for every call, so after NewDatabase
            /// no later caller reaches the old file.
            /// </summary>
            public SQLiteAsyncConnection GetDbAsyncConnection() => new SQLiteAsyncConnection(Path);
        }

        internal class Culture : ICultureService
        {
            public System.Globalization.CultureInfo GetCurrentCulture() => new System.Globalization.CultureInfo("en");
        }

        /// <summary>
        /// A fresh database and the services that App.startIoc registers, as singletons that win
        /// over other tests' registrations; the phone's culture is English.
        /// </summary>
        internal static DefaultFileStorage RegisterAppServices()
        {
            // Blocks with Wait because callers are test constructors, which cannot await.
            NewDatabase().Wait();
            var storage = new DefaultFileStorage();
            // RegisterSingleton replaces any earlier registration for the same interface, so these
            // instances win over other tests' registrations.
            DependencyService.RegisterSingleton<IFileStorage>(storage);
            DependencyService.RegisterSingleton<IUserRepository>(new UserRepository());
            DependencyService.RegisterSingleton<ICultureService>(new Culture());
            return storage;
        }

        internal static async Task NewDatabase()
        {
            // A new directory for each call means the file starts empty, and CreateSchemaAsync
            // must report success.
            Database.Path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "DataSpace.db3");
            Assert.True(await new DatabaseSchema().CreateSchemaAsync());
        }

        [Fact]
        public void EncryptedFileDecryptsWithItsKeyIvAndTag()
        {
            var crypto = new ALDEFENCrypto();
            // 100,000 bytes following i*7 modulo 256, so the plaintext is neither all zeros nor
            // short.
            var plain = Enumerable.Range(0, 100000).Select(i => (byte)(i * 7)).ToArray();
            var key = Convert.FromBase64String(crypto.GenerateFileKey());
            var iv = Convert.FromBase64String(crypto.GenerateIV());

            var encrypted = crypto.EncryptFile(plain, iv, key, out var tag);

            // The ciphertext has the plaintext's length, because the tag comes back separately
            // through the out parameter.
            Assert.Equal(plain.Length, encrypted.Length);
            Assert.NotEqual(plain, encrypted);
            Assert.Equal(plain, crypto.DecryptFile(encrypted, iv, tag, key));
        }

        [Fact]
        public async Task FileKeyWrappedForTheUserOpensTheFileWithTheUsersPassword()
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            var pair = generator.GenerateKeyPair();
            // The private key is kept as a PKCS#8 container encrypted under the password, with
            // 1000 iterations, and is written out as PEM by Pem.
            var pkcs8 = new Pkcs8Generator(pair.Private, Pkcs8Generator.PbeSha1_3DES) { Password = "Secret1!".ToCharArray(), IterationCount = 1000 };
            var crypto = new ALDEFENCrypto();
            var plain = System.Text.Encoding.UTF8.GetBytes("The quarterly report");
            var fileKey = Convert.FromBase64String(crypto.GenerateFileKey());
            var iv = Convert.FromBase64String(crypto.GenerateIV());
            var encrypted = crypto.EncryptFile(plain, iv, fileKey, out var tag);
            // The file key is wrapped with the public half of the pair, read back from its PEM
            // text.
            var wrappedKey = crypto.EncryptFileKey(fileKey, crypto.GetPublicKeyParameters(Pem(pair.Public)));

            // The proxy returns these two objects to any GetUserFileKey or GetUserKeys call
            // whatever its arguments, so the numbers passed to DecryptFile below do not pick them.
            // Decrypting then needs the password to open the private key.
            Answers.Results["GetUserFileKey"] = new CryptoKey { Key = Convert.ToBase64String(wrappedKey), IV = Convert.ToBase64String(iv), Tag = Convert.ToBase64String(tag), Version = "A" };
            Answers.Results["GetUserKeys"] = new UserKeyPairContainer { PrivateKeyContainer = new PrivateKeyContainer { Key = Pem(pkcs8) } };

            Assert.Equal(plain, await crypto.DecryptFile(encrypted, 7, "Secret1!", 3));
        }

        internal static string Pem(object value)
        {
            var text = new StringWriter();
            var writer = new PemWriter(text);
            // A Pkcs8Generator is passed to the generator overload so that the encrypted private
            // key is written; other values take the object overload.
            if (value is Pkcs8Generator generator)
                writer.WriteObject(generator);
            else
                writer.WriteObject(value);
            return text.ToString();
        }

        [Fact]
        public async Task NodesAreStoredUnderTheirParentAndUpdatedInPlace()
        {
            await NewDatabase();
            var repository = new NodesRepository();
            var report = new Node { Id = 11, Name = "report.pdf", Type = "file", FileType = "pdf", Size = 2048, AmountOfChildren = 0, IsEncrypted = false, Notes = "draft" };
            var photos = new Node { Id = 12, Name = "Photos", Type = "folder", Size = 0, AmountOfChildren = 3, IsEncrypted = false };
            // Both nodes are stored under parent 5.
            await repository.CreateOrUpdateNodesAsync(new[] { report, photos }, 5);
            await repository.UpdateIsDownloadedByAsync(11, true);

            report.Name = "report-final.pdf";
            // Saving the renamed node under the same parent updates the stored row, so no second
            // row is added.
            await repository.CreateOrUpdateNodesAsync(new[] { report }, 5);

            var stored = await repository.GetNodesByAsync(5);
            Assert.Equal(new[] { 11L, 12L }, stored.Select(n => n.Id).OrderBy(id => id));
            var file = await repository.ReadByIdAsync(11);
            Assert.Equal("report-final.pdf", file.Name);
            // The downloaded flag set locally survives the update from the node object, which does
            // not carry it.
            Assert.True(file.IsDownloaded);
            // For parent 5 with "hot", only the folder comes back, not the file.
            Assert.Equal(new[] { "Photos" }, (await repository.GetNodesByReturnNodesAsync(5, "hot")).Select(n => n.Name));
            Assert.Empty(await repository.GetNodesByAsync(0));

            // Moved on the server: the folder is listed under its new parent alone.
            await repository.CreateOrUpdateNodesAsync(new[] { photos }, 6);
            Assert.Equal(12L, (await repository.GetNodesByAsync(6)).Single().Id);
            Assert.Equal(new[] { 11L }, (await repository.GetNodesByAsync(5)).Select(n => n.Id));
        }

        [Fact]
        public async Task OnlyOneCurrentUserIsKept()
        {
            await NewDatabase();
            var repository = new UserRepository();

            // A second CreateAsync also returns true and replaces the first user as the current
            // one.
            Assert.True(await repository.CreateAsync(new CurrentUser { UserName = "alice", Token = "t1" }));
            Assert.True(await repository.CreateAsync(new CurrentUser { UserName = "bob", Token = "t2" }));
            Assert.Equal("bob", (await repository.ReadCurrentUserAsync()).UserName);

            Assert.True(await repository.DeleteCurrentUserAsync());
            Assert.Null(await repository.ReadCurrentUserAsync());
            // Deleting when no current user is stored returns false rather than throwing.
            Assert.False(await repository.DeleteCurrentUserAsync());
        }

        [Fact]
        public async Task CameraUploadKnowsAPhotoByNameAndHash()
        {
            await NewDatabase();
            var repository = new CameraUploadRepository();
            await repository.CreateCameraUploadItemAsync("IMG_1.jpg", "hash-a");

            // A match needs both the name and the hash, so the same name with another hash is
            // unknown.
            Assert.True(await repository.ExistsAsync("IMG_1.jpg", "hash-a"));
            Assert.False(await repository.ExistsAsync("IMG_1.jpg", "hash-b"));
        }

        [Fact]
        public void SettingsAreReadBackAfterARestart()
        {
            // These values are written through the Settings properties and are not reset after the
            // test.
            Settings.HostUriSettings = "https://files.example.org/";
            Settings.UploadNodeId = 42;
            Settings.RememberUsernameSettings = true;

            // A new SettingsImplementation reads the same stored values by key, as the app would
            // after a restart.
            var restarted = new Refractored.Xam.Settings.SettingsImplementation();
            Assert.Equal("https://files.example.org/", restarted.GetValueOrDefault<string>("host_uri_key"));
            Assert.Equal(42, restarted.GetValueOrDefault<int>("upload_node_id_key"));
            Assert.True(restarted.GetValueOrDefault<bool>("remember_username_key"));
        }
    }
}
