/*
 * Remote service that keeps every DefaultRemoteService behaviour unchanged.
 */
using Xamarin.Forms;
using ALDEFEN.Mobile.Services;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class EVRARIXRemoteService : DefaultRemoteService
	{
        public EVRARIXRemoteService()
        {   
        }
	}
}
