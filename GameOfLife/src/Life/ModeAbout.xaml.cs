/*
 * Code-behind for the about screen: it fills the version into the help text and, on each timer
 * tick, shows or hides the scroll arrows based on the scroll viewer's offset.
 */
using System.Windows;
using System.Windows.Controls;

namespace GameOfLife.Life
{
    /** \brief About Mode
     *
     */
    public partial class ModeAbout : LifeMode
    {
        public ModeAbout() : base()
        {
            InitializeComponent();

            // Runs OnUpdate on every timer tick so the arrows follow the scroll position.
            timer.Update += OnUpdate;


            // Replaces the literal backslash-zero marker in the help text with the engine version.
            help_text.Text = help_text.Text.Replace("\\0", LifeEngine.version);
            help_text.Text = help_text.Text.Replace("2011", "2009-2012");
        }



        protected void OnUpdate(object sender, Microsoft.Xna.Framework.GameTimerEventArgs e)
        {
            if (scroll.Visibility == Visibility.Visible)
            {

                // An offset below 1 is treated as the top, so the up arrow hides there.
                if (scrollViewer.VerticalOffset < 1)
                {
                    arrowUp.Visibility = Visibility.Collapsed;
                }
                else
                {
                    arrowUp.Visibility = Visibility.Visible;
                }

                // Within 1 of ScrollableHeight counts as the bottom, so the down arrow hides
                // there.
                if (scrollViewer.VerticalOffset > scrollViewer.ScrollableHeight - 1)
                {
                    arrowDown.Visibility = Visibility.Collapsed;
                }
                else
                {
                    arrowDown.Visibility = Visibility.Visible;
                }

            }

            // Runs the parameterless OnUpdate overload after the arrow checks.
            OnUpdate();
        }



    }
}
