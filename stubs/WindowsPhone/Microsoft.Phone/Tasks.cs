// Stand-in for Microsoft.Phone.Tasks: the launchers the game opens (web browser, marketplace). There
// is no browser or store here: Show only says what would open, and nothing is bought (the trial
// state is unchanged).
using System;

namespace Microsoft.Phone.Tasks
{
    public sealed class WebBrowserTask
    {
        public string URL { get; set; }

        public void Show()
        {
            Console.WriteLine("Web browser stand-in: would open " + URL + ".");
        }
    }

    public sealed class MarketplaceDetailTask
    {
        public void Show()
        {
            Console.WriteLine("Marketplace stand-in: no store here, nothing bought.");
        }
    }
}
