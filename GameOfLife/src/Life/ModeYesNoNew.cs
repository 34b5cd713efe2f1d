/*
 * Shows a modal yes/no or OK dialog over the game. The constructor builds a fixed layout with a
 * background, a title, two body text lines and three buttons. One of the init overloads then fills
 * in the text and chooses which buttons show, and finally calls base.init. While the dialog is
 * open, the HUD fast-forward button is hidden; its earlier visibility is kept in ffWasVisible so
 * that each closing path can show it again. Every button handler and the back key record a State
 * in m_currentSelect and call StartAnimDown, and callers read that outcome through GetCurrSelect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameOfLife.Life;

namespace GameOfLife.Life
{
    public class ModeYesNoNew : LifeModeNew
    {

        Texture2D m_bgTexture;
        /// <summary>
        /// Draw stretches the 2x2 dimming texture over this rectangle, so it covers all 800x480
        /// pixels.
        /// </summary>
        readonly Rectangle rect = new Rectangle(0, 0, 800, 480);
        /// <summary>
        /// Each init sets kNo_CLR, and it stays until a button or the back key sets kYes, kNo or
        /// kOK. No code in this class assigns kNum.
        /// </summary>
        public enum State
        {
            kYes,
            kNo,
            kNo_CLR, //no clear
            kOK, // ok button
            kNum
        }
        GameOfLife.Life.UI.Text title;
        GameOfLife.Life.UI.Text text0;
        GameOfLife.Life.UI.Text text1;
        GameOfLife.Life.UI.Button buttonYes;
        GameOfLife.Life.UI.Button buttonNo;
        GameOfLife.Life.UI.Button buttonOK;
        /// <summary>
        /// Holds whether the HUD fast-forward button was visible when init ran. Draw, the handlers
        /// and OnBackKey touch that button only when this is true, so a button that was already
        /// hidden before the dialog stays hidden after it.
        /// </summary>
        bool ffWasVisible;
        State m_currentSelect;
        public ModeYesNoNew(): base()
        {
            m_pos = new Vector2(0, 480);
            m_mainLayout = new UI.Element(Vector2.Zero, Vector2.Zero);
            m_mainLayout.AddChild(new UI.LifeScreenBGYesNo(false));
            // Yes and No sit side by side at x 200 and x 400, each 196 wide. OK sits at x 295, y
            // 300, between them; init never shows OK together with Yes and No.
            buttonYes = new UI.Button(new Vector2(200, 320), new Vector2(196, 96), Color.White, Color.White,
                                 Localization.Instance.GetString("MG_YES"),
                                 "ui/button",
                                 "",
                                 UI.Image.eImageStyle.normal,
                                 UI.Text.eTextStyle.normal,
                                 UI.Text.eTextAligment.center, "georgia"
                                );
            // Offsets the label by 30 on y inside the 96-high button art. All three buttons use
            // the same offset.
            buttonYes.SetTextOffset(new Vector2(0, 30));

            buttonNo = new UI.Button(new Vector2(400, 320), new Vector2(196, 96), Color.White, Color.White,
                                 Localization.Instance.GetString("MG_NO"),
                                 "ui/button",
                                 "",
                                 UI.Image.eImageStyle.normal,
                                 UI.Text.eTextStyle.normal,
                                 UI.Text.eTextAligment.center, "georgia"
                                );
            buttonNo.SetTextOffset(new Vector2(0, 30));


            buttonOK = new UI.Button(new Vector2(295, 300), new Vector2(196, 96), Color.White, Color.White,
                                 Localization.Instance.GetString("S_OK"),
                                 "ui/button",
                                 "",
                                 UI.Image.eImageStyle.normal,
                                 UI.Text.eTextStyle.normal,
                                 UI.Text.eTextAligment.center, "georgia"
                                );
            buttonOK.SetTextOffset(new Vector2(0, 30));
            buttonOK.SetOnClick(OnBtnOK);

            buttonNo.SetOnClick(OnBtnNo);
            buttonYes.SetOnClick(OnBtnYes);
                                
            // Japanese, Korean and Chinese UI cultures switch all three text lines to the
            // "helvetica" font. Every other culture uses "georgiaSmall".
            string fontName = "georgiaSmall";
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP" || System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ko-KR" || System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" || System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-TW")
                fontName = "helvetica";
            title = new UI.Text(new Vector2(153, 110), new Vector2(490, 50), Color.Black, "",
                                  UI.Text.eTextStyle.normal, UI.Text.eTextAligment.center, fontName);
            text0 = new UI.Text(new Vector2(153, 160), new Vector2(490, 50), Color.Black, "", UI.Text.eTextStyle.normal, UI.Text.eTextAligment.center, fontName);
            text1 = new UI.Text(new Vector2(145, 230), new Vector2(510, 50), Color.Black, "", UI.Text.eTextStyle.normal, UI.Text.eTextAligment.center, fontName);
            m_mainLayout.AddChild(title);
            m_mainLayout.AddChild(text0);
            m_mainLayout.AddChild(text1);
            m_mainLayout.AddChild(buttonNo);
            m_mainLayout.AddChild(buttonYes);
            m_mainLayout.AddChild(buttonOK);

            // Builds a 2x2 texture whose four pixels are black at alpha 128 out of 255, which is
            // about half opacity. Draw stretches it to darken what lies beneath the dialog. The
            // shared graphics device must exist when the constructor runs.
            m_bgTexture = new Texture2D(SharedGraphicsDeviceManager.Current.GraphicsDevice, 2, 2);
            Color[] data = new Color[4];
            data[0] = Color.FromNonPremultiplied(0, 0, 0, 128);
            data[1] = Color.FromNonPremultiplied(0, 0, 0, 128);
            data[2] = Color.FromNonPremultiplied(0, 0, 0, 128);
            data[3] = Color.FromNonPremultiplied(0, 0, 0, 128);
            m_bgTexture.SetData(data);
        }
        /// <summary>
        /// When is_OKBox is true, only OK shows; when it is false, only Yes and No show. pTitle is
        /// a localization key looked up here, while pText0 and pText1 are shown exactly as given,
        /// and an empty string hides that line. pHud and displayHudOverlay are not read. Each call
        /// also resets the selection to kNo_CLR.
        /// </summary>
        public void init(string pTitle, string pText0, string pText1, Hud pHud, bool displayHudOverlay, bool is_OKBox)
        {
            // Records the fast-forward button's visibility before hiding it, so the handlers can
            // restore exactly the state found here.
            ffWasVisible = LifeEngine.Instance.Game.HUD.buttonFF.IsVisible();
            if (ffWasVisible)
            {
                LifeEngine.Instance.Game.HUD.buttonFF.SetVisible(false);
            }
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen);
            title.SetText(Localization.Instance.GetString(pTitle));
            m_currentSelect = State.kNo_CLR;
            if (is_OKBox)
            {
                buttonYes.SetVisible(false);
                buttonNo.SetVisible(false);
                buttonOK.SetVisible(true);
            }
            else
            {
                buttonOK.SetVisible(false);
                buttonYes.SetVisible(true);
                buttonNo.SetVisible(true);
            }

            if (pText0 != "")
            {
                text0.SetText(pText0);
                text0.SetVisible(true);
            }
            else
            {
                text0.SetVisible(false);
            }

            if (pText1 != "")
            {
                text1.SetText(pText1);
                text1.SetVisible(true);
            }
            else
            {
                text1.SetVisible(false);
            }
            
            base.init();
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            // While m_activated is false, nothing is drawn, not even the dimming layer.
            if (!m_activated)
                return;
            // Hides the fast-forward button again on every frame the dialog draws, so it stays
            // hidden even if other code shows it in the meantime.
            if (ffWasVisible)
                LifeEngine.Instance.Game.HUD.buttonFF.SetVisible(false);
            // Drawn before base.Draw, so the half-transparent layer lies under the dialog's own
            // elements.
            spriteBatch.Draw(m_bgTexture, rect, Color.White);
            base.Draw(spriteBatch);
        }
        //for purchasing with two different options
        public void init(string pTitle, string pText0, string pText1, Hud pHud, bool displayHudOverlay, bool is_OKBox, bool purchase)
        {
            ffWasVisible = LifeEngine.Instance.Game.HUD.buttonFF.IsVisible();
            if (ffWasVisible)
            {
                LifeEngine.Instance.Game.HUD.buttonFF.SetVisible(false);
            }
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen);
            title.SetText(Localization.Instance.GetString(pTitle));
            m_currentSelect = State.kNo_CLR;

            // When purchase is true, the two buttons get purchase wording, are widened from 196 to
            // 280, and move to x 110 and x 420 at y 300. Nothing in this class sets that text,
            // position or size back afterwards.
            if (purchase)
            {
                buttonYes.SetText(Localization.Instance.GetString("S_PURCHASE_NOW"));
                buttonNo.SetText(Localization.Instance.GetString("S_NO_THANKS"));
                buttonYes.SetPos(new Vector2(110, 300));
                buttonYes.SetSize(new Vector2(280, 96));
                buttonNo.SetSize(new Vector2(280, 96));
                buttonNo.SetPos(new Vector2(420, 300));
            }

            // This overload never shows OK and does not set Yes or No visible, so those two keep
            // whatever visibility an earlier init gave them.
            buttonOK.SetVisible(false);

            if (pText0 != "")
            {
                text0.SetText(pText0);
                text0.SetVisible(true);
            }
            else
            {
                text0.SetVisible(false);
            }

            if (pText1 != "")
            {
                text1.SetText(pText1);
                text1.SetVisible(true);
            }
            else
            {
                text1.SetVisible(false);
            }

            base.init();
        }

        /// <summary>
        /// The Yes, No and OK handlers differ only in the State they record. Each one plays the
        /// select sound, calls StartAnimDown, and shows the fast-forward button again if init hid
        /// it.
        /// </summary>
        private void OnBtnYes()
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
            m_currentSelect = State.kYes;
            StartAnimDown();
            if (ffWasVisible)
            {
                LifeEngine.Instance.Game.HUD.buttonFF.SetVisible(true);
            }
        }

        private void OnBtnNo()
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
            m_currentSelect = State.kNo;
            StartAnimDown();
            if (ffWasVisible)
            {
                LifeEngine.Instance.Game.HUD.buttonFF.SetVisible(true);
            }
        }
        
        private void OnBtnOK()
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
            m_currentSelect = State.kOK;
            StartAnimDown();
            if (ffWasVisible)
            {
                LifeEngine.Instance.Game.HUD.buttonFF.SetVisible(true);
            }
        }
        
        public State GetCurrSelect()
        {
            return m_currentSelect;
        }

        /// <summary>
        /// After either init overload, OK and Yes are never both visible, so at most one branch
        /// runs. An OK box maps the back key to kOK, and a yes/no box maps it to kNo. The method
        /// returns true even when neither branch runs.
        /// </summary>
        public override bool OnBackKey()
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack);
            if (buttonOK.IsVisible())
            {
                m_currentSelect = State.kOK;
                StartAnimDown();
            }
            if (buttonYes.IsVisible())
            {
                m_currentSelect = State.kNo;
                StartAnimDown();
            }
            if (ffWasVisible)
            {
                LifeEngine.Instance.Game.HUD.buttonFF.SetVisible(true);
            }

            return true;
        }
    }
}
