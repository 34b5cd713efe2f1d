/*
 * Shows the game board as a map page with one colored token per player on top of the page's own
 * UI. Each time the page is navigated to, it turns off XNA gestures, puts the shared graphics
 * device into sharing mode, creates a SpriteBatch and rebuilds the token list from the current car
 * positions. Leaving the page turns the gestures back on and ends sharing mode. The game timer
 * drives OnDraw, which renders the UI element tree into a texture and then draws the tokens over
 * it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

using GameOfLife;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life
{
public partial class ModeMap : LifeMode
{
    /// <summary>
    /// One map token: its position in map pixels and the token texture picked from the car color.
    /// </summary>
    private struct PlayerBlob
    {
        public Vector2 position;
        public Texture2D texture;
    }

    private Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch;
    public UIElementRenderer UIRenderer;

    readonly ContentManager content;
    readonly List<PlayerBlob> m_blobs = new List<PlayerBlob>();
    /// <summary>
    /// Added to a world position's X and Z before scaling, so world (0, y, 0) lands at map (4100 ×
    /// 0.093, 2000 × 0.095) = (381.3, 190).
    /// </summary>
    Vector3 m_Origin = new Vector3(4100.0f, 0.0f, 2000.0f);
    /// <summary>
    /// Per-axis world-to-map scale. Only X and Z are used, and world Y (height) is dropped.
    /// </summary>
    Vector3 m_WorldToMapScale = new Vector3(0.093f, 0.0f, 0.095f);

    public ModeMap()
    {
        InitializeComponent();

        // Renders this page's UI elements into an 800×480 texture, which OnDraw uses as the
        // background.
        UIRenderer = new UIElementRenderer(this, 800, 480);
        content = (Application.Current as App).Content;
        timer.Update += new EventHandler<GameTimerEventArgs>(OnUpdate);
        timer.Draw += new EventHandler<GameTimerEventArgs>(OnDraw);
    }

	protected override void OnNavigatedTo(NavigationEventArgs e)
	{
		base.OnNavigatedTo(e);

        // Only while the map is shown. OnNavigatedFrom turns Pinch, Tap, FreeDrag and Flick back
        // on.
        TouchPanel.EnabledGestures = GestureType.None;

        // The SpriteBatch below is created on this shared device. Sharing is turned off again in
        // OnNavigatedFrom.
        GraphicsDeviceExtensions.SetSharingMode(SharedGraphicsDeviceManager.Current.GraphicsDevice, true);
		
        spriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);

        // Tokens are rebuilt on every visit from the current player positions.
        m_blobs.Clear();
        // Tokens are added in player-index order, so later players draw over earlier ones where
        // they overlap.
        for (int i = 0; i < Board.Instance.GetNumPlayers(); i++)
        {
            PositionPlayerBlob( Board.Instance.GetPlayer( i ) );
        }
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
	{
		base.OnNavigatedFrom(e);

        TouchPanel.EnabledGestures = GestureType.Pinch | GestureType.Tap | GestureType.FreeDrag | GestureType.Flick;

        GraphicsDeviceExtensions.SetSharingMode(SharedGraphicsDeviceManager.Current.GraphicsDevice, false);
	}

    private void PositionPlayerBlob(Player pPlayer)
    {
        PlayerBlob newBlob = new PlayerBlob();
        // The car's draw position is in world space. WorldToMap keeps only its X and Z.
        newBlob.position = WorldToMap(pPlayer.getCar().GetDrawPos());

        // Yellow cars use the orange token texture.
        switch ((Car.Color)pPlayer.getCarColor())
        {
            case Car.Color.BLUE:
                newBlob.texture = content.Load<Texture2D>("ui/playerTokenBlue");
                break;
            case Car.Color.GREEN:
                newBlob.texture = content.Load<Texture2D>("ui/playerTokenGreen");
                break;
            case Car.Color.RED:
                newBlob.texture = content.Load<Texture2D>("ui/playerTokenRed");
                break;
            case Car.Color.YELLOW:
                newBlob.texture = content.Load<Texture2D>("ui/playerTokenOrange");
                break;
        }

        m_blobs.Add( newBlob );
    }

    private Vector2 WorldToMap( Vector3 worldPos )
    {
        // Example: world X = −4000 gives (−4000 + 4100) × 0.093 = 9.3 map pixels.
        return new Vector2( (worldPos.X + m_Origin.X) * m_WorldToMapScale.X, (worldPos.Z + m_Origin.Z) * m_WorldToMapScale.Z );
    }

    protected void OnUpdate(object sender, GameTimerEventArgs e)
    {
        this.OnUpdate();
    }

	private void buttonPause_Click(object sender, RoutedEventArgs e)
	{
        // Pause stacks the pause mode on top of this one; Back pops this mode off the stack.
        FGModeManager.Instance.pushMode("ModePause");
	}

    private void buttonBack_Click(object sender, RoutedEventArgs e)
    {
        FGModeManager.Instance.popMode();
    }

    private void OnDraw(object sender, GameTimerEventArgs e)
    {
        SharedGraphicsDeviceManager.Current.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Microsoft.Xna.Framework.Color.Black, 1.0f, 0);
        // The UI texture must be rendered before the SpriteBatch pass, which draws it first as the
        // background.
        UIRenderer.Render();
        //display
        spriteBatch.Begin();
        spriteBatch.Draw(UIRenderer.Texture, Microsoft.Xna.Framework.Vector2.Zero, Microsoft.Xna.Framework.Color.White);
        for (int i = 0; i < m_blobs.Count; i++)
        {
            // Subtracting (6, −10) draws each token 6 pixels left of and 10 pixels below its
            // mapped point.
            spriteBatch.Draw(m_blobs[i].texture, m_blobs[i].position - new Vector2(6,-10), Microsoft.Xna.Framework.Color.White);
        }
        spriteBatch.End();

    }

    private void Map_Tap(object sender, System.Windows.Input.GestureEventArgs e)
    {
        
    }

    private void image3_Tap(object sender, System.Windows.Input.GestureEventArgs e)
    {

    }
}

}
