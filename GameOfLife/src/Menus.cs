/*
 * Builds and draws a selectable menu. MenuItem is a read-only record of a name, a description, an
 * image, the GameState.State to move to and a trial-only flag. Menu keeps a list of items and a
 * selected index into that full list. Draw paints the background, stacks the item names down the
 * left of the title-safe area with the selected one larger and yellow, then draws the selected
 * item's image in the upper right and its description word-wrapped below. Trial-only items are
 * hidden and skipped by selection whenever the game is not in trial mode, and Draw moves the
 * selection forward if it lands on a hidden item.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace GameOfLife
{
    class MenuItem
    {
        #region Private Properties

        private string m_strName;
        private string m_strDescription;
        private Texture2D m_txtImage;
        private GameState.State m_stateNext;
        private bool m_fDisplayOnlyInTrialMode;

        #endregion

        public MenuItem(string strName, string strDescription, Texture2D txtImage, GameState.State stateNext, bool fDisplayOnlyInTrialMode)
        {
            m_strName = strName;
            m_strDescription = strDescription;
            m_txtImage = txtImage;
            m_stateNext = stateNext;
            m_fDisplayOnlyInTrialMode = fDisplayOnlyInTrialMode;
        }

        #region Properties
        public string Name { get { return m_strName; } }
        public string Description { get { return m_strDescription; } }
        public Texture2D Image { get { return m_txtImage; } }
        public GameState.State NextState { get { return m_stateNext; } }
        public bool TrialModeOnly { get { return m_fDisplayOnlyInTrialMode; } }

        #endregion

    }

    class Menu
    {
        #region Private Constant Variables

        /// <summary>
        /// Extra vertical pixels between menu option names, added to each scaled line height.
        /// </summary>
        private const int m_iPaddingBetweenOptions = 10;

        #endregion

        #region Private Properties

        private Texture2D m_txtBackGround;
        private SpriteFont m_sfMenuOption;
        private SpriteFont m_sfMenuDescription;
        private List<MenuItem> m_lstMenuItems;
        /// <summary>
        /// Index into the full item list, hidden items included.
        /// </summary>
        private int m_iSelectedMenuItemIndex;

        #endregion

        #region Constructor
        public Menu(Texture2D txtBackGround, SpriteFont sfMenuOption, SpriteFont sfMenuDescription, List<MenuItem> lstMenuItems)
        {
            m_txtBackGround = txtBackGround;
            m_sfMenuOption = sfMenuOption;
            m_sfMenuDescription = sfMenuDescription;
            m_lstMenuItems = lstMenuItems;
            m_iSelectedMenuItemIndex = 0;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Throws if the item list is empty.
        /// </summary>
        public MenuItem SelectedMenuItem { get { return m_lstMenuItems[m_iSelectedMenuItemIndex]; } }
        #endregion

        #region Public Methods

        public void Draw(SpriteBatch spriteBatch, int iScreenWidth, int iScreenHeight, Rectangle rectTitleSafeArea, float fFontScale, bool fInTrialMode)
        {
            int iX = rectTitleSafeArea.Left + 5;
            // Centres the name column vertically using the count of all items, hidden ones
            // included; e.g. 4 items, line spacing 30, scale 1: each slot is 40, half the block is
            // 80, so a safe area at top 40 with height 600 gives 40 + 300 - 80 = 260.
            int iY = (int)(rectTitleSafeArea.Top + (rectTitleSafeArea.Height / 2) - (m_lstMenuItems.Count * ((m_sfMenuOption.LineSpacing * fFontScale) + m_iPaddingBetweenOptions) / 2));

            int iCurrentX = iX;
            int iCurrentY = iY;

            // Starts at -1 so the increment at the top of the loop gives each item its list
            // position, even for items that are skipped.
            int iCurrentMenuItemIndex = -1;

            // Draw menu item names
            spriteBatch.Draw(m_txtBackGround, new Rectangle(0, 0, iScreenWidth, iScreenHeight), Color.White);
            bool fFoundSelectableItem = false;
            foreach (MenuItem menuItem in m_lstMenuItems)
            {
                iCurrentMenuItemIndex++;
                // Hidden items do not advance iCurrentY, so visible names pack together without
                // gaps.
                if(menuItem.TrialModeOnly & !fInTrialMode)
				    continue;

                if (iCurrentMenuItemIndex == m_iSelectedMenuItemIndex)
                    fFoundSelectableItem = true;

                spriteBatch.DrawString(m_sfMenuOption, menuItem.Name, new Vector2(iCurrentX, iCurrentY), (iCurrentMenuItemIndex == m_iSelectedMenuItemIndex)?Color.Yellow:Color.White, 0, Vector2.Zero, (iCurrentMenuItemIndex == m_iSelectedMenuItemIndex)? fFontScale * 1.3f : fFontScale, SpriteEffects.None, 1);
                iCurrentY += (int)((m_sfMenuOption.LineSpacing * fFontScale) + m_iPaddingBetweenOptions);
            }

            // If the selected menu item is invalid(such as being in trial mode and wanting the start state) select the next menu item
            if (!fFoundSelectableItem)
            {
                // The names are already drawn by this point, so a selection changed here is
                // highlighted only from the next Draw, while the image and description below
                // already use it.
                SelectNextMenuItem(fInTrialMode);
            }

            iX =  iScreenWidth / 2;
            iY = rectTitleSafeArea.Top;

            MenuItem menuItem_Selected = SelectedMenuItem;

            // Properly scale and draw the current menu item's image. Should be bound by half the screen width, and half the screen height
            Rectangle rectImage = new Rectangle(iX, iY, (iX - rectTitleSafeArea.Left), (iScreenHeight / 2) - iY);
            spriteBatch.Draw(menuItem_Selected.Image, rectImage, Color.White);

            // draw the text with word wrap enabled
            // Which means:
            //  Break the text into words and then measure the next word, if adding the next word will put us out of bounds then go down to the next line, otherwise add the word and go onto the next.

            iX = iScreenWidth / 2;
            // The description starts one scaled line below the vertical middle of the screen.
            iY = (int)((iScreenHeight / 2) + (m_sfMenuDescription.LineSpacing * fFontScale));
            iCurrentX = iX;
            iCurrentY = iY;

            // The space width is measured unscaled, while word widths below are multiplied by
            // fFontScale.
            int iPaddingBetweenWords = (int)(m_sfMenuDescription.MeasureString(" ").X);

            string[] arrstrWords = menuItem_Selected.Description.Split(' ');
            int iWidthOfWord;
            foreach (string strWord in arrstrWords)
            {
                iWidthOfWord = (int)(m_sfMenuDescription.MeasureString(strWord).X * fFontScale);
                // Wraps when the word would pass the safe area's right edge less one space width;
                // a word wider than the available width is still drawn on its own line.
                if (iCurrentX + iWidthOfWord > rectTitleSafeArea.Width + rectTitleSafeArea.Left - iPaddingBetweenWords)
                {
                    iCurrentX = iX;
                    // Each wrapped line moves down by 1.5 scaled line heights.
                    iCurrentY += (int)((m_sfMenuDescription.LineSpacing * fFontScale) + (m_sfMenuDescription.LineSpacing * fFontScale / 2f));
                }
                spriteBatch.DrawString(m_sfMenuDescription, strWord, new Vector2(iCurrentX, iCurrentY), Color.White, 0, Vector2.Zero, fFontScale, SpriteEffects.None, 1);
                iCurrentX += (iPaddingBetweenWords + iWidthOfWord);
            }

        }

        /// <summary>
        /// Wraps from the last item to the first, and recursion keeps stepping over trial-only
        /// items when not in trial mode; this needs at least one visible item, otherwise the
        /// recursion never stops.
        /// </summary>
        public void SelectNextMenuItem(bool fInTrialMode)
        {
            m_iSelectedMenuItemIndex++;
            if (m_iSelectedMenuItemIndex > m_lstMenuItems.Count - 1)
                m_iSelectedMenuItemIndex = 0;

            if (SelectedMenuItem.TrialModeOnly && !fInTrialMode)
                SelectNextMenuItem(fInTrialMode);
        }


        /// <summary>
        /// Mirror of SelectNextMenuItem, wrapping from the first item to the last, with the same
        /// requirement for at least one visible item.
        /// </summary>
        public void SelectPreviousMenuItem(bool fInTrialMode)
        {
            m_iSelectedMenuItemIndex--;
            if (m_iSelectedMenuItemIndex < 0)
                m_iSelectedMenuItemIndex = m_lstMenuItems.Count -1;

            if (SelectedMenuItem.TrialModeOnly && !fInTrialMode)
                SelectPreviousMenuItem(fInTrialMode);
        }

        #endregion
    }
}
