/*
 * One leaderboard row: the text fields are filled once by the leaderboard callback, and the avatar
 * arrives later. startDownloadingAvatar begins an asynchronous profile request. Its callback reads
 * the gamer picture stream and, on the UI thread, builds a bitmap, stores it in avatar and raises
 * PropertyChanged for it.
 */
using System;
using System.ComponentModel;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Media;
using System.IO;

namespace GameOfLife.Life
{
    public class XBLeaderboardItem : INotifyPropertyChanged
    {
        /// <summary>
        /// The auto-properties raise no change events, and only avatar is announced, explicitly,
        /// after its download.
        /// </summary>
        public string score { get; set; }
        public int rank { get; set; }
        public string name { get; set; }
        public ImageSource avatar { get; set; }
        private void OnPropertyChanged(string prop)
        {
            // With no subscribers, no event is raised and nothing fails.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal void startDownloadingAvatar(Gamer gamer)
        {
            try
            {
                gamer.BeginGetProfile(AsyncGetGamerPicture, gamer);
            }
            catch
            {
                // failed to retrieve the profile (it happens in GPEmu)
            }
        }

        private void AsyncGetGamerPicture(IAsyncResult result)
        {
            try
            {
                Gamer gamer = result.AsyncState as Gamer;
                GamerProfile gamerProfile = gamer.EndGetProfile(result);

                Stream avatarStream = gamerProfile.GetGamerPicture();

                // Thread_UI
                Deployment.Current.Dispatcher.BeginInvoke(delegate()
                {
                    // This delegate runs later on the UI thread, outside the surrounding try, so a
                    // failure while building the bitmap is not caught by that try.
                    BitmapImage bimg = new BitmapImage();
                    bimg.SetSource(avatarStream);
                    avatar = bimg;
                    OnPropertyChanged("avatar");
                });
            }
            catch
            {
                // on winphone: gamerProfile.GetGamerPicture(); throws Exception
            }
        }
    }
}
