/*
 * Holds a numeric Id paired with a display Text, both freely settable.
 */
namespace ALDEFEN.Mobile.Clients.SDS
{
    public class AuthType
    {
        public AuthType()
        {
        }


        public int Id { get; set; }

        public string Text { get; set; }
    }
}
