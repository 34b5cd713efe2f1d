/*
 * Builds and shows one popup screen at a time inside an 800x480 layout: a coloured ribbon with a
 * message, or a framed wedding, baby or retirement card with a language-specific title logo. Each
 * entry point first empties m_mainLayout and then adds new children, so a popup never keeps
 * elements from the one before it. Only the init overload that takes a duration sets m_auto and
 * starts m_timer. Update then calls StartAnimDown once that timer is over. The other entry points
 * clear m_auto, so Update never closes those popups itself.
 */
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using GameOfLife.Life.UI;
using System.Threading;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life
{
    public class EventPopup: LifeModeNew
    {
        /// <summary>
        /// Created once in the constructor and reused for every popup; only the timed init restarts
        /// it, so an earlier countdown can still be running when another entry point is used.
        /// </summary>
        private readonly FGTimer m_timer;     
        /// <summary>
        /// True only after the timed init; every other entry point sets it false, which keeps
        /// Update from starting the closing animation for them.
        /// </summary>
        private bool m_auto;
        public EventPopup():base()
        {
            m_timer = new FGTimer();

            // The starting y of 480 equals the layout height set on the next line; the untimed
            // init and SetPos later replace this position.
            m_pos = new Vector2(0, 480);
            m_mainLayout = new UI.Element(Vector2.Zero,new Vector2(800,480));


        }


        /// <summary>
        /// Shows a coloured ribbon with centred text that closes itself once duration has passed,
        /// checked in Update; the popup becomes active through base.init rather than Activate.
        /// </summary>
        public void init(Hud.HudColor color, string text,int duration)
        {
            // Clearing first lets the same instance be reused for popups of different kinds
            // without old ribbons or text staying behind.
            m_mainLayout.DestroyChildren();
            m_auto = true;

            // This overload does not set m_pos, so after the untimed init has moved it to (0,-200)
            // a timed popup keeps that position unless SetPos is called.
            string localFontName = "georgia";

            // The full culture name must match exactly, so "zh-HK" or plain "ja" keep georgia;
            // only these four names switch to helvetica.
            if (Thread.CurrentThread.CurrentUICulture.Name == "ja-JP" || Thread.CurrentThread.CurrentUICulture.Name == "ko-KR" || Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" || Thread.CurrentThread.CurrentUICulture.Name == "zh-TW")
            {
                localFontName = "helvetica";
            }

            // This switch has no orange case, so kHudOrange and any other value fall to default
            // and get the yellow ribbon with black text.
            switch (color)
            {
                case Hud.HudColor.kHudYellow:
                    
                    m_mainLayout.AddChild(new LifeScreenBGIPhone("ui/boxYellow", "ui/boxYellowLine", "ui/boxYellow", "ui/boxYellowLine", "ui/boxYellow", false));
                    m_mainLayout.AddChild(new Text(new Vector2(160, 170), new Vector2(500, 50), Color.Black, text, Text.eTextStyle.normal, Text.eTextAligment.center, localFontName, 0, false));
                    break;
                case Hud.HudColor.kHudGreen:
                    // Green uses a narrower 440 text box and shadowed white text, while blue moves
                    // the text down to y 180 and centres it both ways.
                    m_mainLayout.AddChild(new LifeScreenBGIPhone("ui/boxYellow", "ui/boxYellowGreenLine", "ui/boxGreen", "ui/boxYellowGreenLine", "ui/boxYellow", false));
                    m_mainLayout.AddChild(new Text(new Vector2(160, 170), new Vector2(440, 50), Color.White, text, Text.eTextStyle.shadow, Text.eTextAligment.center,localFontName, 0, false));
                    break;
                case Hud.HudColor.kHudBlue:
                    m_mainLayout.AddChild(new LifeScreenBGIPhone("ui/boxYellow", "ui/boxYellowBlueLine", "ui/boxBlue", "ui/boxYellowBlueLine", "ui/boxYellow", false));
                    m_mainLayout.AddChild(new Text(new Vector2(160, 180), new Vector2(500, 50), Color.White, text, Text.eTextStyle.normal, Text.eTextAligment.centerHV,localFontName, 0, false));
                    break;
                default:
                    
                    m_mainLayout.AddChild(new LifeScreenBGIPhone("ui/boxYellow", "ui/boxYellowLine", "ui/boxYellow", "ui/boxYellowLine", "ui/boxYellow", false));
                    m_mainLayout.AddChild(new Text(new Vector2(160, 170), new Vector2(500, 50), Color.Black, text, Text.eTextStyle.normal, Text.eTextAligment.center,localFontName, 0, false));
                    break;
            }


           
            // The timer starts before base.init, and m_auto is already true at this point, so
            // Update can close the popup from its first frame once the timer is over.
            m_timer.start(duration);

            base.init();
        }

        /// <summary>
        /// Overrides m_pos directly; a later call to the untimed init resets it to (0,-200).
        /// </summary>
        public void SetPos(Vector2 pos)
        {
            m_pos = pos;
        }

        /// <summary>
        /// Untimed variant: smaller font, an extra orange ribbon, a fixed position of (0,-200) and
        /// no countdown, so the popup stays up until something else closes it.
        /// </summary>
        public void init(Hud.HudColor color, string text)
        {
      

            LifeScreenBGIPhone imgRibbon = null;
            m_auto = false;
            m_mainLayout.DestroyChildren();
            string localFontName = "georgiaSmall";

            if (Thread.CurrentThread.CurrentUICulture.Name == "ja-JP" || Thread.CurrentThread.CurrentUICulture.Name == "ko-KR" || Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" || Thread.CurrentThread.CurrentUICulture.Name == "zh-TW")
            {
                localFontName = "helvetica";
            }

            // Unlike the timed overload, orange gets its own ribbon here; any value not listed
            // falls back to the yellow ribbon.
            switch (color)
            {
                case Hud.HudColor.kHudYellow:
                    imgRibbon = new LifeScreenBGIPhone("ui/boxYellow", "ui/boxYellowLine", "ui/boxYellow", "ui/boxYellowLine", "ui/boxYellow", false);
                    break;
                case Hud.HudColor.kHudGreen:
                    imgRibbon = new LifeScreenBGIPhone("ui/boxYellow", "ui/boxYellowGreenLine", "ui/boxGreen", "ui/boxYellowGreenLine", "ui/boxYellow", false);
                    break;
                case Hud.HudColor.kHudBlue:
                    imgRibbon = new LifeScreenBGIPhone("ui/boxYellow", "ui/boxYellowBlueLine", "ui/boxBlue", "ui/boxYellowBlueLine", "ui/boxYellow", false);
                    break;
                case Hud.HudColor.kHudOrange:
                    imgRibbon = new LifeScreenBGIPhone("ui/boxYellow", "ui/boxYellowOrangeLine", "ui/boxOrange", "ui/boxYellowOrangeLine", "ui/boxYellow", false);
                    break;
                default:
                    imgRibbon = new LifeScreenBGIPhone("ui/boxYellow", "ui/boxYellowLine", "ui/boxYellow", "ui/boxYellowLine", "ui/boxYellow", false);
                    break;
            }

            m_pos = new Vector2(0, -200);
            m_mainLayout.AddChild(imgRibbon);
            // Every colour gets black text here, and the last argument is true, whereas the timed
            // overload passes false.
            m_mainLayout.AddChild(new Text(new Vector2(124, 250), new Vector2(550, 50), Color.Black, text, Text.eTextStyle.normal, Text.eTextAligment.center,localFontName, 0, true));
           
           
            // Activate is used here instead of base.init, and no timer is started, so Update's
            // closing check never fires for this popup.
            Activate();
        }

        /// <summary>
        /// Shows the marriage card: background, marriage sound, a nine-part frame, a localized
        /// title logo, a wedding icon and two localized strings.
        /// </summary>
        public void ShowWeddingPopup()
        {
            m_mainLayout.DestroyChildren();
            m_auto = false;
            string imageName = "ui/LogoTitle";
            // The two-letter language picks the logo suffix; for example, "fr-CA" gives
            // "ui/LogoTitleFrench", and any unlisted language such as "it" gives "ui/LogoTitleUS".
            switch (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
            {
                case "fr":
                    imageName += "French";
                    break;
                case "de":
                    imageName += "German";
                    break;
                case "es":
                    imageName += "Spain";
                    break;
                case "ko":
                    imageName += "Korean";
                    break;
                case "ru":
                    imageName += "Russian";
                    break;             
                default:
                    imageName += "US";
                    break;
            }

            m_mainLayout.AddChild(new LifeScreenBG(false));

            SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerMarries, false);
            // Top-left corner of the frame; these y values differ slightly between the three card
            // popups (47 here, 50 in the others).
            Vector2 pos = new Vector2(250, 47);

            int notificationWidth = 300;
            int notificationHeight = 380;

            // Nine-part frame for a 300x380 card: 68px top corners, a 164px top strip (300-136),
            // side edges 266 tall (380-114), 56px bottom corners at y offset 324, and a middle
            // fill 247 wide (300-21-32) and 256 tall (380-124). With pos (250,47) the card spans x
            // 250 to 550 and y 47 to 427.
            m_mainLayout.AddChild(new Image(pos, new Vector2(68, 68), "ui/ChoosePopupLeftTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(68, 0), new Vector2(notificationWidth - 136, 68), "ui/ChoosePopupTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(notificationWidth - 68, 0), new Vector2(68, 68), "ui/ChoosePopupRightTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(0, 68), new Vector2(21, notificationHeight - 114), "ui/ChoosePopupLeft", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(0, notificationHeight - (68 - 12)), new Vector2(56, 56), "ui/ChoosePopupLeftBottom", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(notificationWidth - 32, 68), new Vector2(32, notificationHeight - 114), "ui/ChoosePopupRight", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(notificationWidth - 56, notificationHeight - (68 - 12)), new Vector2(56, 56), "ui/ChoosePopupRightBottom", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(56, notificationHeight - (68 -12)), new Vector2(notificationWidth - 112, 56), "ui/ChoosePopupBottom", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(21, 68), new Vector2(notificationWidth - 53, notificationHeight - (68 + 56)), "ui/ChoosePopupMid", Image.eImageStyle.normal));
            // The title logo is placed at a fixed position, not relative to pos, so moving pos
            // alone would move the frame but not the logo.
            m_mainLayout.AddChild(new Image(new Vector2(336, 122), new Vector2(128, 32), imageName, Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(new Vector2(300, 154), new Vector2(198, 160), "ui/iconWed", Image.eImageStyle.normal));

            m_mainLayout.AddChild(new Image(new Vector2(60, 10), new Vector2(256, 256), "ui/stopSign", Image.eImageStyle.normal));
            // Heading text sits inside the frame near its top; both strings come from Localization
            // by key.
            m_mainLayout.AddChild(new Text(new Vector2(245, 70), new Vector2(300, 50), Color.White, Localization.Instance.GetString("S_GET_MARRIED"), Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.center, "helveticaSmall", 0, false));

            m_mainLayout.AddChild(new Text(new Vector2(250, 309), new Vector2(290, 80), Color.Purple, Localization.Instance.GetString("S_PLY_WED"), Text.eTextStyle.normal, Text.eTextAligment.centerHV, "georgiaVerySmall", 0, false));

            base.init();
        }


        /// <summary>
        /// Shows the new-baby card; twins takes priority, so girl is read only when twins is false.
        /// </summary>
        public void ShowBabyPopup(bool twins,bool girl)
        {
            m_mainLayout.DestroyChildren();
            m_auto = false;
            string imageName = "ui/LogoTitle";
            switch (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
            {
                case "fr":
                    imageName += "French";
                    break;
                case "de":
                    imageName += "German";
                    break;
                case "es":
                    imageName += "Spain";
                    break;
                case "ko":
                    imageName += "Korean";
                    break;
                case "ru":
                    imageName += "Russian";
                    break;             
                default:
                    imageName += "US";
                    break;
            }

            m_mainLayout.AddChild(new LifeScreenBG(false));

            // The sound plays as soon as the card is built, before base.init activates it.
            SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerChild, false);
            // Same frame layout as the wedding card but 3px lower; with pos (250,50) the card
            // spans y 50 to 430.
            Vector2 pos = new Vector2(250, 50);

            int notificationWidth = 300;
            int notificationHeight = 380;


            m_mainLayout.AddChild(new Image(pos, new Vector2(68, 68), "ui/ChoosePopupLeftTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(68, 0), new Vector2(notificationWidth - 136, 68), "ui/ChoosePopupTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(notificationWidth - 68, 0), new Vector2(68, 68), "ui/ChoosePopupRightTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(0, 68), new Vector2(21, notificationHeight - 114), "ui/ChoosePopupLeft", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(0, notificationHeight - (68 - 12)), new Vector2(56, 56), "ui/ChoosePopupLeftBottom", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(notificationWidth - 32, 68), new Vector2(32, notificationHeight - 114), "ui/ChoosePopupRight", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(notificationWidth - 56, notificationHeight - (68 - 12)), new Vector2(56, 56), "ui/ChoosePopupRightBottom", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(56, notificationHeight - (68 - 12)), new Vector2(notificationWidth - 112, 56), "ui/ChoosePopupBottom", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(21, 68), new Vector2(notificationWidth - 53, notificationHeight - (68 + 56)), "ui/ChoosePopupMid", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(new Vector2(336, 125), new Vector2(128, 32), imageName, Image.eImageStyle.normal));

            m_mainLayout.AddChild(new Image(new Vector2(60, 10), new Vector2(256, 256), "ui/stopSign", Image.eImageStyle.normal));

            // Each branch adds the same heading, but the twins branch adds it after its icon and
            // centres its caption only horizontally, while the girl and boy captions use centerHV.
            if (twins)
            {
                m_mainLayout.AddChild(new Image(new Vector2(300, 160), new Vector2(198, 160), "ui/iconTwins", Image.eImageStyle.normal));
                m_mainLayout.AddChild(new Text(new Vector2(250, 320), new Vector2(280, 80), Color.Purple, Localization.Instance.GetString("SBT"), Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall", 0, false));
                m_mainLayout.AddChild(new Text(new Vector2(240, 70), new Vector2(300, 50), Color.White, Localization.Instance.GetString("S_HAVE_BABY"), Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.center, "helveticaSmall", 0, false));
            }
            else if (girl)
            {
                m_mainLayout.AddChild(new Text(new Vector2(240, 70), new Vector2(300, 50), Color.White, Localization.Instance.GetString("S_HAVE_BABY"), Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.center, "helveticaSmall", 0, false));
                m_mainLayout.AddChild(new Image(new Vector2(300, 160), new Vector2(198, 160), "ui/iconBabyG", Image.eImageStyle.normal));
                m_mainLayout.AddChild(new Text(new Vector2(250, 320), new Vector2(280, 80), Color.Purple, Localization.Instance.GetString("SBG"), Text.eTextStyle.normal, Text.eTextAligment.centerHV, "georgiaSmall", 0, false));
            }
            else
            {
                m_mainLayout.AddChild(new Text(new Vector2(240, 70), new Vector2(300, 50), Color.White, Localization.Instance.GetString("S_HAVE_BABY"), Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.center, "helveticaSmall", 0, false));
                m_mainLayout.AddChild(new Image(new Vector2(300, 160), new Vector2(198, 160), "ui/iconBabyB", Image.eImageStyle.normal));
                m_mainLayout.AddChild(new Text(new Vector2(250, 320), new Vector2(280, 80), Color.Purple, Localization.Instance.GetString("SBB"), Text.eTextStyle.normal, Text.eTextAligment.centerHV, "georgiaSmall", 0, false));
            }
            
            base.init();
        }

        /// <summary>
        /// Shows the retirement card; text is compared against a localization key rather than
        /// displayed, and this card plays no sound.
        /// </summary>
        public void ShowRetirePopup(string text)
        {
            m_mainLayout.DestroyChildren();
            m_auto = false;
            // The logo name is computed every time but is used only in the S_MILLION branch below.
            string imageName = "ui/LogoTitle";
            switch (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
            {
                case "fr":
                    imageName += "French";
                    break;
                case "de":
                    imageName += "German";
                    break;
                case "es":
                    imageName += "Spain";
                    break;
                case "ko":
                    imageName += "Korean";
                    break;
                case "ru":
                    imageName += "Russian";
                    break;             
                default:
                    imageName += "US";
                    break;
            }

            m_mainLayout.AddChild(new LifeScreenBG(false));

            Vector2 pos = new Vector2(250, 50);

            int notificationWidth = 300;
            int notificationHeight = 380;

            m_mainLayout.AddChild(new Image(pos, new Vector2(68, 68), "ui/ChoosePopupLeftTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(68, 0), new Vector2(notificationWidth - 136, 68), "ui/ChoosePopupTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(notificationWidth - 68, 0), new Vector2(68, 68), "ui/ChoosePopupRightTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(0, 68), new Vector2(21, notificationHeight - 114), "ui/ChoosePopupLeft", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(0, notificationHeight - (68 - 12)), new Vector2(56, 56), "ui/ChoosePopupLeftBottom", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(notificationWidth - 32, 68), new Vector2(32, notificationHeight - 114), "ui/ChoosePopupRight", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(notificationWidth - 56, notificationHeight - (68 - 12)), new Vector2(56, 56), "ui/ChoosePopupRightBottom", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(56, notificationHeight - (68 - 12)), new Vector2(notificationWidth - 112, 56), "ui/ChoosePopupBottom", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(21, 68), new Vector2(notificationWidth - 53, notificationHeight - (68 + 56)), "ui/ChoosePopupMid", Image.eImageStyle.normal));

            // Exact, case-sensitive match: only "S_MILLION" shows the logo, the mansion icon and
            // the S_REC_LIFE caption; any other value, including null, shows only the
            // country-retirement icon with no caption.
            if (text == "S_MILLION")
            {
                m_mainLayout.AddChild(new Image(new Vector2(336, 125), new Vector2(128, 32), imageName, Image.eImageStyle.normal));
                m_mainLayout.AddChild(new Image(new Vector2(300, 160), new Vector2(198, 160), "ui/retireMansion", Image.eImageStyle.normal));
                m_mainLayout.AddChild(new Text(new Vector2(250, 320), new Vector2(280, 80), Color.Purple, Localization.Instance.GetString("S_REC_LIFE"), Text.eTextStyle.normal, Text.eTextAligment.centerHV, "georgiaSmall", 0, false));
            }
            else
            {
                m_mainLayout.AddChild(new Image(new Vector2(300, 160), new Vector2(198, 160), "ui/retireCountry", Image.eImageStyle.normal));
            }

            // Here the stop sign is added after the frame and the retirement image, whereas the
            // wedding and baby cards add it before their text.
            m_mainLayout.AddChild(new Image(new Vector2(60, 10), new Vector2(256, 256), "ui/stopSign", Image.eImageStyle.normal));
         
            base.init();
        }

        /// <summary>
        /// Runs the base update first, then starts the closing animation once a timed popup's
        /// countdown is over.
        /// </summary>
        public override void Update(int dt,List<GestureSample> gestures)
        {
            base.Update(dt,gestures); 
            
            // All three conditions are needed: m_auto keeps untimed popups open, and IsActivated
            // stops the call when the popup is not showing. While they hold, StartAnimDown is
            // called on every update.
            if(IsActivated() && m_timer.isOver() && m_auto)
            {
                StartAnimDown();                
            }
        }


    }
}
