/*
 * Keeps a single shared stack of page names, the game modes, and turns mode requests into phone
 * page navigation. setMode, pushMode and popMode only record one pending action.
 * performModeChanges, which tick runs twice, later carries it out through doSetMode, doPushMode or
 * doPopMode; these move the stack index and send the app's root frame to "/Life/<mode>.xaml" or
 * back one page. Each accepted set or push starts a 400 switch timer, and further sets and pushes
 * are dropped until it is over, apart from a few named modes.
 */
using System;
using System.Linq;
using Microsoft.Phone.Controls;
using System.Windows;

namespace GameOfLife.Life
{
    // manages the current game mode
    public class FGModeManager
    {
        /// <summary>
        /// Index of the top mode in m_modeStack; -1 means no mode, which getCurrentModeName reports
        /// as null.
        /// </summary>
        public int m_modeStackPos;
        /// <summary>
        /// Slot 0 holds the bottom mode, and unwindModeStack never drops the index below it.
        /// </summary>
        public string[] m_modeStack = new string[MODE_STACK_SIZE];
        private const int MODE_STACK_SIZE = 32;

        // pushing and popping requires the mode to be switched at the top of the frame using transition times, etc...
        public enum Action
        {
            ACTION_NONE,
            ACTION_PUSH_MODE,
            ACTION_POP_MODE,
            ACTION_SET_MODE,
        }
        /// <summary>
        /// Only one request can be pending: each request method returns without effect while this
        /// is not ACTION_NONE.
        /// </summary>
        public Action m_nextAction;
        public string m_nextActionMode;

        private readonly FGTimer m_switchTimer;

        /// <summary>
        /// When true, clearModeStack and unwindModeStack null out the slots they drop, and the
        /// finalizer pops every page; the constructor sets it false.
        /// </summary>
        public bool m_deleteOnPop;
        
        ~FGModeManager()
        {
            if (m_deleteOnPop)
            {
                // remove all the modes
                while (getCurrentMode() != null)
                {
                    doPopMode(false);
                }
            }
        }

        public void setDeleteOnPop( bool delOnPop )
        {
            m_deleteOnPop = delOnPop;
        }

        /// <summary>
        /// Asking for the mode already on top does nothing. Otherwise the request is dropped while
        /// another is pending, or while the switch timer runs, unless the mode is
        /// "ModeChoosePlayer" or "ModeYesNo".
        /// </summary>
        public void setMode(string mode)
        {
            if (mode == getCurrentModeName())
            {
                return;
            }

            if (m_nextAction != Action.ACTION_NONE
            || (!m_switchTimer.isOver() && mode != "ModeChoosePlayer" && mode != "ModeYesNo"))
            {
                return;
            }

            m_nextAction = Action.ACTION_SET_MODE;
            m_nextActionMode = mode;
            m_switchTimer.start(400);
        }

        /// <summary>
        /// Unlike setMode, this accepts a push of the mode already on top, and only
        /// "ModeChoosePlayer" may skip the running timer.
        /// </summary>
        public void pushMode(string mode)
        {
            if (m_nextAction != Action.ACTION_NONE || (!m_switchTimer.isOver() && mode != "ModeChoosePlayer"))
            {
                return;
            }
            m_nextAction = Action.ACTION_PUSH_MODE;
            m_nextActionMode = mode;
            m_switchTimer.start(400);
        }

        public void StopTimer()
        {
            m_switchTimer.stop();
        }

        /// <summary>
        /// Pops ignore the switch timer and do not restart it, so a pop can be queued right after a
        /// set or push has run.
        /// </summary>
        public void popMode()
        {
            if (m_nextAction != Action.ACTION_NONE)
            {
                return;
            }
            m_nextAction = Action.ACTION_POP_MODE;
            m_nextActionMode = null;
        }

        /// <summary>
        /// Replaces the top mode: any name on top is popped without navigating back, then the new
        /// mode is pushed and navigated to.
        /// </summary>
        public void doSetMode(string mode)
        {
            string currMode = getCurrentModeName();
            if (currMode != null)
            {
                doPopMode(false);
            }


            doPushMode(mode);
        }

        /// <summary>
        /// Moves the index up, stores the name there and navigates the current page to the XAML
        /// page of that name; for example "ModeGame" loads "/Life/ModeGame.xaml".
        /// </summary>
        public void doPushMode(string mode)
        {
            if (m_modeStackPos >= MODE_STACK_SIZE)
            {
                return;
            }
            string currMode = getCurrentModeName();
            m_modeStackPos++;
            m_modeStack[m_modeStackPos] = mode;

            var rootFrame = ((App)Application.Current).RootFrame;
            PhoneApplicationPage pNewPage = rootFrame.Content as PhoneApplicationPage;

			pNewPage.NavigationService.Navigate(new Uri( "/Life/" + mode + ".xaml", UriKind.Relative));
        }


        /// <summary>
        /// Does nothing when the root frame shows no page. Otherwise the index drops by one, never
        /// below 0. With bActivatePreviousMode the frame goes back one page, unless the page shown
        /// is a ModeGame.
        /// </summary>
        public void doPopMode(bool bActivatePreviousMode)
        {
            PhoneApplicationPage pCurrentMode = getCurrentMode();
            if (pCurrentMode == null)
            {
                return;
            }

            m_modeStackPos--;
            if (m_modeStackPos < 0)
            {
                m_modeStackPos = 0;
            }

            if (m_deleteOnPop)
            {
                pCurrentMode = null;
            }
            pCurrentMode = getCurrentMode();
            if (bActivatePreviousMode && pCurrentMode != null)
            {
                var rootFrame = ((App)Application.Current).RootFrame;
                ModeGame pCurrent = rootFrame.Content as ModeGame;
                if (pCurrent != null)
                {
                    return;
                }

                PhoneApplicationPage pCurrentModes = rootFrame.Content as PhoneApplicationPage;
                pCurrentModes.NavigationService.GoBack();
            }

        }

        /// <summary>
        /// Copies and clears the pending action before running it, so a request made while it runs
        /// is accepted and handled in the next pass; the loop ends once a pass leaves nothing
        /// pending.
        /// </summary>
        public void performModeChanges()
        {
            while(m_nextAction != Action.ACTION_NONE)
            {
                Action nextAction = m_nextAction;
                string nextActionMode = m_nextActionMode;

                m_nextAction = Action.ACTION_NONE;
                m_nextActionMode = null;

                switch (nextAction)
                {
                    case Action.ACTION_SET_MODE:
                        {
                            doSetMode(nextActionMode);
                            break;
                        }
                    case Action.ACTION_PUSH_MODE:
                        {
                            doPushMode(nextActionMode);
                            break;
                        }
                    case Action.ACTION_POP_MODE:
                        {
                            doPopMode(true);
                            break;
                        }
                }
            }
        }


        /// <summary>
        /// Changes only the array and does not navigate. With m_deleteOnPop, slots below the top
        /// index are nulled; the index then becomes -1, so the stack reads as empty.
        /// </summary>
        public void clearModeStack()
        {
            string currMode = getCurrentModeName();

            if (m_deleteOnPop)
            {
                // remove all the modes

                for (int i = m_modeStackPos - 1; i >= 0; --i)
                {
                    m_modeStack[i] = null;
                }
            }
            m_modeStackPos = -1;        // current imaginary mode. no more actions allowed
        }
        /// <summary>
        /// Drops names from the top without navigating.
        /// </summary>
        public void unwindModeStack(string stopAt)
        {
            string currMode = getCurrentModeName();
            // Stops with stopAt on top; if stopAt is absent it stops with the bottom mode on top.
            while(m_modeStackPos > 0)
            {
                if (m_modeStack[m_modeStackPos] == stopAt)
                {
                    return;
                }
                if (m_deleteOnPop)
                {
                    m_modeStack[m_modeStackPos] = null;
                }
                m_modeStackPos--;
                if (m_modeStackPos < 0)
                {
                    m_modeStackPos = 0;
                }
            }
        }

        static private FGModeManager m_instance;

        /// <summary>
        /// Private, so Instance is the only way to get a manager. It starts with an empty stack,
        /// nothing pending and a new timer.
        /// </summary>
        private FGModeManager()
        {
            m_modeStackPos = -1;        // current imaginary mode. no more actions allowed
            m_nextAction = Action.ACTION_NONE;
            m_nextActionMode = null;

            m_deleteOnPop = false;

            m_switchTimer = new FGTimer();
        }

        public static FGModeManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new FGModeManager();
                }

                return m_instance;
            }
        }

        public void tick()
        {
            // we unwind the whole stack from the current event - but only allow adding new modes as last.
            performModeChanges();
            // after events return (probably just animations) the real events occur when control is returned to the main loop and an invalidate is performed.
            performModeChanges();
        }

        public string getCurrentModeName()
        {
            if (m_modeStackPos < 0)
            {
                return null;
            }
            return m_modeStack[m_modeStackPos];
        }


        /// <summary>
        /// Reads the page shown by the root frame, not the stack; any exception while reading it
        /// yields null.
        /// </summary>
        public PhoneApplicationPage getCurrentMode()
        {
            PhoneApplicationPage p = null;
            try
            {
                var rootFrame = ((App)Application.Current).RootFrame;
                p = rootFrame.Content as PhoneApplicationPage;
            }
            catch
            { 
            }
            return p;

        }


        /// <summary>
        /// stepsBack 0 gives the top mode; with the index at 3 and stepsBack 2 it returns slot 1,
        /// and a position below 0 gives null.
        /// </summary>
        public string getPreviousMode(int stepsBack)
        {
            int position = m_modeStackPos - stepsBack;
            if (position < 0)
            {
                return null;
            }

            return m_modeStack[position];
        }

    }


}
