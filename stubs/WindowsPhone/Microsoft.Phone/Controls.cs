// Stand-in for Microsoft.Phone.Controls (PhoneApplicationFrame, PhoneApplicationPage and their
// orientation and obscuring types): the phone's frame and pages with the hardware back key.
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public enum SupportedPageOrientation
    {
        Landscape = 2,
    }

    public enum PageOrientation
    {
        Landscape = 2,
    }

    public class ObscuredEventArgs : EventArgs
    {
    }

    public class PhoneApplicationPage : Page
    {
        public SupportedPageOrientation SupportedOrientations { get; set; }

        public PageOrientation Orientation { get; set; }

        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        internal void BackKeyPress(CancelEventArgs e)
        {
            OnBackKeyPress(e);
        }
    }

    public class PhoneApplicationFrame : Frame
    {
        /// <summary>
        /// Raised when a call, the lock screen or a system popup covers the app; none does here.
        /// </summary>
        public event EventHandler<ObscuredEventArgs> Obscured;

        public event EventHandler Unobscured;

        /// <summary>
        /// The hardware Back key: the page may cancel it; else the frame goes back, and with no
        /// page to go back to it returns false (the app is left).
        /// </summary>
        internal bool PressBack()
        {
            var e = new CancelEventArgs();
            (Content as PhoneApplicationPage)?.BackKeyPress(e);
            if (e.Cancel)
            {
                return true;
            }
            if (CanGoBack)
            {
                GoBack();
                return true;
            }
            return false;
        }
    }
}
