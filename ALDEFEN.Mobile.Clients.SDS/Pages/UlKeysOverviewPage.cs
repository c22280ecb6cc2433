/*
 * Declares a page type that adds nothing to BasePage.
 */
using ALDEFEN.Mobile.Pages;

namespace ALDEFEN.Mobile.Clients.SDS.Pages
{
    public class UlKeysOverviewPage : BasePage
    {
    }
}
