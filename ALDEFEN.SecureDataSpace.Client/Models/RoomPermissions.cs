using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    ///     A structure representing the rights to manage a room
    /// </summary>
    public class RoomPermissions
    {
        /// <summary>
        ///     Is the room's content readable
        /// </summary>
        [JsonProperty("read")]
        public bool Read { get; set; }

        /// <summary>
        ///     Are new folders / files allowed to be created inside the room
        /// </summary>
        [JsonProperty("create")]
        public bool Create { get; set; }

        /// <summary>
        ///     Is the existing file's content changeable
        /// </summary>
        [JsonProperty("change")]
        public bool Change { get; set; }

        /// <summary>
        ///     Is management of room rights enabled
        /// </summary>
        [JsonProperty("manage")]
        public bool Manage { get; set; }

        /// <summary>
        ///     Is encryption allowed (encryption command)
        /// </summary>
        [JsonProperty("encrypt", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Encrypt { get; set; }

        /// <summary>
        ///     Is sharing allowed (sharing command)
        /// </summary>
        [JsonProperty("share", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Share { get; set; }

        /// <summary>
        ///     Is managing download shares allowed (disabling share command)
        /// </summary>
        [JsonProperty("manageDownloadShare", NullValueHandling = NullValueHandling.Ignore)]
        public bool? ManageDownloadShare { get; set; }

        /// <summary>
        /// The optional flags below are left out of the JSON when null, and stay null when the
        /// incoming JSON omits them.
        /// </summary>
        [JsonProperty("manageUploadShare", NullValueHandling = NullValueHandling.Ignore)]
        public bool? ManageUploadShare { get; set; }

        [JsonProperty("readRecycleBin", NullValueHandling = NullValueHandling.Ignore)]
        public bool? ReadRecycleBin { get; set; }

        [JsonProperty("restoreRecycleBin", NullValueHandling = NullValueHandling.Ignore)]
        public bool? RestoreRecycleBin { get; set; }

        [JsonProperty("deleteRecycleBin", NullValueHandling = NullValueHandling.Ignore)]
        public bool? DeleteRecycleBin { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Objects of any other type become null here and compare unequal.
            var p = obj as RoomPermissions;

            if (p == null)
            {
                return false;
            }

            // Any optional flag that is null on this instance matches whatever the other holds,
            // including null; a set flag must match exactly. So if this has Share null and the
            // other has Share true, the result is true, but comparing them the other way round
            // gives false.
            return (Read == p.Read) && (Create == p.Create) && (Change == p.Change) && (Manage == p.Manage) &&
                   (!Encrypt.HasValue || Encrypt == p.Encrypt) && (!Share.HasValue || Share == p.Share) &&
                   (!ManageDownloadShare.HasValue || ManageDownloadShare == p.ManageDownloadShare) &&
                   (!ReadRecycleBin.HasValue || ReadRecycleBin == p.ReadRecycleBin) &&
                   (!ManageUploadShare.HasValue || ManageUploadShare == p.ManageUploadShare) &&
                   (!DeleteRecycleBin.HasValue || DeleteRecycleBin == p.DeleteRecycleBin) &&
                   (!RestoreRecycleBin.HasValue || RestoreRecycleBin == p.RestoreRecycleBin);
        }

        // Return true if the values of the two 
        // objects are equal.
        public bool Equals(RoomPermissions p)
        {
            if (p == null)
            {
                return false;
            }

            // Uses the same rule as Equals(object): null optional flags on this instance are
            // ignored, and the four required flags always have to match.
            return (Read == p.Read) && (Create == p.Create) && (Change == p.Change) && (Manage == p.Manage) &&
                   (!Encrypt.HasValue || Encrypt == p.Encrypt) && (!Share.HasValue || Share == p.Share) &&
                   (!ManageDownloadShare.HasValue || ManageDownloadShare == p.ManageDownloadShare) &&
                   (!ReadRecycleBin.HasValue || ReadRecycleBin == p.ReadRecycleBin) &&
                   (!ManageUploadShare.HasValue || ManageUploadShare == p.ManageUploadShare) &&
                   (!DeleteRecycleBin.HasValue || DeleteRecycleBin == p.DeleteRecycleBin) &&
                   (!RestoreRecycleBin.HasValue || RestoreRecycleBin == p.RestoreRecycleBin);
        }
    }

}
