/*
 * Backs the main menu page by hooking its GameTimer tick to the shared LifeMode tick, so
 * LifeEngine advances while the page is shown. The base page starts and stops the timer on
 * navigation. The remaining methods keep only a selection index and an active flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;

namespace GameOfLife.Life
{
    public partial class ModeMenu : LifeMode
    {
        private const int MAINMENU_SINGLEPLAYER = 0;
        private const int MAINMENU_OPTIONS = 1;
        private const int MAINMENU_HELP = 2;
        private const int MAINMENU_MOREGAMES = 3;
        private const int MAINMENU_QUIT = 4;
        private const int LOGO_TOP_Y_OFFSET = 2;
        private const int kLogoTopYOffset = 2;
        protected bool m_bIsActiveMode = false;
        protected int m_currSel;
        protected int m_numButtons;
        protected string m_titleText;

        // Constructor
        public ModeMenu()
        {
            InitializeComponent();
            // Subscribed once here, while the base class starts the timer on OnNavigatedTo and
            // stops it on OnNavigatedFrom.
            timer.Update += OnUpdate;
        }

        private void OnUpdate(object sender, GameTimerEventArgs e)
        {
            // Overload resolution picks the parameterless base OnUpdate, which ticks
            // LifeEngine.Instance.
            OnUpdate(); //to do some general stuff for Singleton lifemodes
            
        }

        public virtual bool isActiveMode()
        {
            return m_bIsActiveMode;
        }

        private void init(bool mainBkg)
        {
            m_currSel = 0;
        }

        private void tick()
        {
        }

        private void activate()
        {
        }

        private void deactivate()
        {
        }

        private void pause()
        {
        }

        private void resume()
        {
        }
    }
}
