/*
 * Holds the program's current screen or mode as a settable value of the nested State enumeration.
 */
namespace GameOfLife
{
    class GameState
    {
        public enum State
        {
            None,
            SplashScreen,
            MainMenu,
            Simulation,
            Experiment,
            Tutorial,
            Pattern,
            ScreenSaver,
            TrialPopup,
            Purchase,
            Exiting,
        }

        State m_state;

        //constructor
        public GameState()
        {
            // A new instance starts at SplashScreen, not at None.
            m_state = State.SplashScreen;
        }

        public State CurrentState
        {
            get { return m_state; }
            set { m_state = value; }
        }
    }
}
