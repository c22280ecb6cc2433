using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ALDEFEN.Mobile.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// Lays a branding (a BrandingBundleContent JSON) over the built-in Branding values: the one
    /// shipped in the app, or the customer's bundle from the server.
    /// </summary>
    public class BrandingHelpers
    {
        private readonly Assembly assembly;

        public BrandingHelpers(Assembly assembly)
        {
            this.assembly = assembly;
        }

        /// <summary>
        /// Customer folders under local storage's "Brandings", where branded images are looked up;
        /// the first one that holds an image wins.
        /// </summary>
        public static List<string> CustomerFolders { get; } = new List<string>();

        /// <summary>
        /// Applies every branding JSON embedded in the app's assembly (a resource named
        /// "*.json").
        /// </summary>
        public void ApplyLocalBranding()
        {
            foreach (var name in assembly.GetManifestResourceNames().Where(n => n.EndsWith(".json", StringComparison.OrdinalIgnoreCase)))
            {
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
                {
                    Apply(reader.ReadToEnd());
                }
            }
        }

        /// <summary>
        /// Asks the server whose branding it serves, downloads that customer's bundle (a zip of a
        /// branding JSON and its images), unpacks it into Brandings/customer and applies it.
        /// Without a customer nothing changes. False when the server could not be asked or the
        /// bundle not downloaded, so the caller can try again later.
        /// </summary>
        public async Task<bool> DownloadAndApplyBrandingBundle()
        {
            var remoteService = DependencyService.Get<IRemoteService>();
            var info = await remoteService.GetBrandingInfo().ConfigureAwait(false);
            if (string.IsNullOrWhiteSpace(info?.Customer))
            {
                return info != null;
            }

            Settings.BrandingServerUrl = info.Url;
            var bundle = await remoteService.DownloadBrandingBundle(info.Customer).ConfigureAwait(false);
            if (bundle == null)
            {
                return false;
            }

            var brandings = await FileSystem.Current.LocalStorage.CreateFolderAsync("Brandings", CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
            var customerFolder = await brandings.CreateFolderAsync(info.Customer, CreationCollisionOption.ReplaceExisting).ConfigureAwait(false);
            var bundleFile = Path.Combine(brandings.Path, info.Customer + ".zip");
            File.WriteAllBytes(bundleFile, bundle);
            DependencyService.Get<IUnzip>().ExtractToDirectory(bundleFile, customerFolder.Path);
            File.Delete(bundleFile);

            CustomerFolders.Remove(info.Customer);
            CustomerFolders.Insert(0, info.Customer);
            foreach (var json in Directory.GetFiles(customerFolder.Path, "*.json"))
            {
                Apply(File.ReadAllText(json));
            }

            return true;
        }

        /// <summary>
        /// Copies each value that the bundle gives onto the Branding member of the same name;
        /// values it leaves out keep what the app has.
        /// </summary>
        private static void Apply(string json)
        {
            var given = JObject.Parse(json);
            var content = given.ToObject<BrandingBundleContent>();
            Copy(content, typeof(Branding), given);
            Copy(content.Texts, typeof(Branding.Texts), given["texts"]);
            Copy(content.Colors, typeof(Branding.Colors), given["colors"]);
            Copy(content.Images, typeof(Branding.Images), given["images"]);
        }

        private static void Copy(object source, Type target, JToken given)
        {
            if (source == null || !(given is JObject keys))
            {
                return;
            }

            foreach (var member in source.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                if (keys[member.GetCustomAttribute<JsonPropertyAttribute>()?.PropertyName ?? member.Name] == null)
                {
                    continue;
                }

                var value = (member as FieldInfo)?.GetValue(source) ?? (member as PropertyInfo)?.GetValue(source);
                if (!(value is string))
                {
                    continue;
                }

                target.GetField(member.Name, BindingFlags.Public | BindingFlags.Static)?.SetValue(null, value);
                target.GetProperty(member.Name, BindingFlags.Public | BindingFlags.Static)?.SetValue(null, value);
            }
        }
    }
}
