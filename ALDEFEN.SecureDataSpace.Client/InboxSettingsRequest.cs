/*
 * Declares an empty request type that has no fields to serialize.
 */
namespace ALDEFEN.SecureDataSpace.Client {

    public class InboxSettingsRequest
    {
        public InboxSettingsRequest()
        {
            
        }
    }
}
