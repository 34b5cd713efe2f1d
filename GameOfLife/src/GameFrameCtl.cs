/*
 * Hosts a Life grid on a double-buffered control driven by a timer. Each tick bumps Tick and
 * invalidates the control. The paint handler draws the grid, advances it only while the timer
 * runs, and raises OnDrawGrid unless the control is suspended. Setting changes go into the shared
 * gameConfig between Suspend and Resume, which stop the timer and restart it only if the game was
 * started and not paused. GRID is created on Load, so every member that reads it needs Load to
 * have run first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameOfLife
{
    public partial class GameFrameCtl : UserControl
    {

        #region Delegates, events, field-, property-, constructor-, event-handling methods,

        /// <summary>
        /// The paint handler reports Pause instead of Paint while the timer is stopped.
        /// </summary>
        public enum DrawGridEventType { Paint, Suspend, Resume, SetCellSize, SetSpeed, ModifyColorCycleMode, ModifyPalette, Start, Pause }

        public class DrawGridEventArgs : EventArgs
        {
            public ulong Tick { get; private set; }
            public int CellSize { get; private set; }
            public DrawGridEventType Type { get; private set; }
            public int ActPalette { get; private set; }
            public bool ColorCylceMode { get; private set; }

            public DrawGridEventArgs(DrawGridEventType type, ulong tick, int cellSize, int actPalette, bool colorCycleMode)
            {
                this.Type = type;
                this.Tick = tick;
                this.CellSize = cellSize;
                this.ActPalette = actPalette;
                this.ColorCylceMode = colorCycleMode;
            }
        }
        public delegate void DrawGrid(object sender, DrawGridEventArgs e);
        public event DrawGrid OnDrawGrid;

        public GameFrameCtl()
        {
            InitializeComponent();
            // GameType must be assigned before Load, because Load passes it to the Grid
            // constructor.
            GameType = null;
            this.DoubleBuffered = true;
        }

        private GameForm.Config gameConfig = new GameForm.Config();
        public GameForm.Config GameConfig { get { return gameConfig; } }
        public string GameType { get; set; }

        private void GameFrameCtl_Load(object sender, EventArgs e)
        {
            GRID = new GameForm.Grid(GameType, gameConfig, gameConfig.GetResolution(), false);
            timer1.Interval = gameConfig.interval;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Tick only counts; the generation step itself happens in the paint that Invalidate
            // triggers.
            Tick++;
            this.Invalidate();
        }

        public GameForm.Grid GRID;

        private void GameFrameCtl_Paint(object sender,PaintEventArgs e)
        {
            // The current state is drawn before the update, so each paint shows the generation
            // from before that step. A repaint while paused redraws the grid unchanged.
            GRID.DrawGrid(e.Graphics, gameConfig);

            if (IsRunning) GRID.UpdateGrid(gameConfig);

            // The grid is still drawn and advanced while suspended; only the event is withheld.
            if (IsSuspended) return;

            if (OnDrawGrid != null) OnDrawGrid(this, new DrawGridEventArgs(IsRunning ? DrawGridEventType.Paint : DrawGridEventType.Pause, Tick, CellSize, ActPalette, ColorCycleMode));

        }

        #endregion

        #region Public properties and methods

        /// <summary>
        /// Start is ignored while suspended. Tick is reset to 1 even if the timer is already
        /// running, and a nonzero Tick is what lets Resume restart the timer.
        /// </summary>
        public void Start()
        {
            if (IsSuspended) return;
            if (!IsRunning) timer1.Start();
            Tick = 1;
            if (OnDrawGrid != null) OnDrawGrid(this, new DrawGridEventArgs(DrawGridEventType.Start, Tick, CellSize, ActPalette, ColorCycleMode));
        }

        public bool IsRunning  { get { return timer1.Enabled; } }

        public int Speed { get { return timer1.Interval; } }

        /// <summary>
        /// A Tick of 0 keeps a later Resume from restarting the timer.
        /// </summary>
        public void Pause() { 
            if (IsSuspended) return;
            if (IsRunning) timer1.Stop();
            Tick = 0;
            if (OnDrawGrid != null) OnDrawGrid(this, new DrawGridEventArgs(DrawGridEventType.Pause, Tick, CellSize, ActPalette, ColorCycleMode));
        }

        /// <summary>
        /// The interval is written to both the config and the timer; Resume restarts the timer only
        /// if the game had been started.
        /// </summary>
        public void SetSpeed(int value)   
        {
            Suspend();
            gameConfig.interval=timer1.Interval=value;
            Resume();
        }

        public void SetResolution(int value)
        {
            Suspend();
            gameConfig.ScreenResolution = value;
            GRID.GridSizeChange(gameConfig);
            Resume();
        }

        public int GetResolution()
        {  
            return gameConfig.ScreenResolution;
        }

        /// <summary>
        /// Uses integer division, so any remainder is dropped: 800 / 100 gives 8, and 800 / 150
        /// gives 5.
        /// </summary>
        public int CellSize
        {
            get
            {
                return GRID.SCREEN_SIZE / gameConfig.GetResolution();
            }
        }
        
        /// <summary>
        /// The palette is rebuilt from the new colour while the timer is stopped.
        /// </summary>
        public void SetColor(Color frontColor)    
        {
            Suspend(); 
            gameConfig.frontColor = frontColor;
            GRID.UpdatePalette(gameConfig);
            Resume();
        }

        /// <summary>
        /// Only the flag is stored; it takes effect through the config used on later paints.
        /// </summary>
        public void SetInverze(bool value)
        {
            Suspend();  
            gameConfig.inverse = value; 
            Resume();
        }

        public Color FrontColor { get { return gameConfig.frontColor; } }

        /// <summary>
        /// Raises no event and does not touch the grid.
        /// </summary>
        public bool UsePeletteFiles
        {
            get { return gameConfig.UsePeletteFiles; }
            set { gameConfig.UsePeletteFiles = value; }
        }

        public int ActPalette
        {
            get { return gameConfig.ActPalette; }
            set { 
                gameConfig.ActPalette = value;   
                if (OnDrawGrid != null) OnDrawGrid(this, new DrawGridEventArgs(DrawGridEventType.ModifyPalette, Tick, CellSize, value, ColorCycleMode));
            }
        }

        /// <summary>
        /// Returns "-" when colour cycling is off and "Default palette" without palette files.
        /// Otherwise ActPalette indexes the grid's palette names and must be in range.
        /// </summary>
        public string ActPaletteName
        {
            get 
            {
                if (!ColorCycleMode) return "-"; else
                if (!UsePeletteFiles) return "Default palette"; else return GRID.GetPaletteNames[ActPalette];
            }
        }

        public bool ColorCycleMode { 
            get { return gameConfig.color_cycle_mode; } 
            set { gameConfig.color_cycle_mode = value;  
                  if (OnDrawGrid != null) OnDrawGrid(this, new DrawGridEventArgs(DrawGridEventType.ModifyColorCycleMode, Tick, CellSize, ActPalette, ColorCycleMode));
            } 
        }

        /// <summary>
        /// Stored directly, without Suspend, in the config that Paint passes to UpdateGrid.
        /// </summary>
        public void SetSurvivalRuleB(byte b) {gameConfig.SurvivalRuleB = b;}
        public void SetBornRuleB(byte b) { gameConfig.BornRuleB = b; }
      
        public bool IsSuspended { get; private set; }
        public ulong Tick { get; private set; }

        /// <summary>
        /// The Suspend event fires only if the timer was running, but IsSuspended is always set.
        /// This blocks Start, Pause and the paint event.
        /// </summary>
        public void Suspend()
        {
            if (IsRunning) 
            {
                timer1.Stop(); 
                if (OnDrawGrid != null) OnDrawGrid(this, new DrawGridEventArgs(DrawGridEventType.Suspend, Tick, CellSize, ActPalette, ColorCycleMode));
            }
            IsSuspended=true;
        }  
        
        /// <summary>
        /// The timer restarts only after Start with no later Pause: Start, then SetSpeed, restarts
        /// it, while Pause, then SetSpeed, leaves it stopped.
        /// </summary>
        public void Resume()
        {
            if (!IsRunning && Tick != 0) 
            { 
                timer1.Start(); 
                if (OnDrawGrid != null) OnDrawGrid(this, new DrawGridEventArgs(DrawGridEventType.Resume, Tick, CellSize, ActPalette, ColorCycleMode));
            }
            IsSuspended = false;
        }
        #endregion
    }
}
