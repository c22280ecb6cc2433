/*
 * Groups fixed app values as get-only static properties: internal settings, hex color strings,
 * node type names and image resource names for list icons. Each property is expression-bodied and
 * returns a literal, so no caller can reassign a value at run time.
 */
namespace ALDEFEN.Mobile.Internals
{
    public static class MobileConstants
    {
        public static class InternalConstants
        {
            public static string InsightsApiKey => "YOUR_INSIGHTS_API_KEY";
            /// <summary>
            /// UserRepository reads, writes and deletes the single current user under this key;
            /// changing it leaves any row stored under the old key unreachable.
            /// </summary>
            public static int CurrentUserId => 1;
            public static string HostUri => "HostUri";
            public static string DataBaseFileName => "DataSpace.db3";
        }

        public static class Colors
        {
            /// <summary>
            /// Colors are #rrggbb hex strings; Button repeats the Primary value #305c99.
            /// </summary>
            public static string Primary => "#305c99";
            public static string Secondary => "#edf2fa";
            public static string Outline => "#cccccc";
            public static string Text => "#333333";
            public static string Button => "#305c99";
            public static string ButtonText => "#ffffff";
        }

        public static class NodeTypes
        {
            public static string Room => "room";
            public static string Folder => "folder";
            public static string File => "file";
        }

        public static class NodeTypesResources
        {
            /// <summary>
            /// Rooms and subrooms each have a separate encrypted icon, while Folder has a single
            /// one.
            /// </summary>
            public static string DataRoom => "folderlist_fileicons_dataroom";
            public static string DataRoomEncrypted => "folderlist_fileicons_dataroom_encrypted";
            public static string SubRoom => "folderlist_fileicons_subroom";
            public static string SubRoomEncrypted => "folderlist_fileicons_subroom_encrypted";
            public static string Folder => "folderlist_fileicons_folder";
        }

        public static class NodeFileTypesResources
        {
            /// <summary>
            /// File icon names share the folderlist_fileicons_ prefix also used by
            /// NodeTypesResources.
            /// </summary>
            public static string Exe => "folderlist_fileicons_exe";
            public static string Image => "folderlist_fileicons_image";
            public static string Document => "folderlist_fileicons_document";
            public static string Movie => "folderlist_fileicons_movie";
            public static string Music => "folderlist_fileicons_music";
            public static string Word => "folderlist_fileicons_word";
            public static string Excel => "folderlist_fileicons_excel";
            public static string Powerpoint => "folderlist_fileicons_powerpoint";
            public static string Pdf => "folderlist_fileicons_pdf";
            public static string Container => "folderlist_fileicons_container";
            public static string Fallback => "folderlist_fileicons_fallback";
        }
    }
}
