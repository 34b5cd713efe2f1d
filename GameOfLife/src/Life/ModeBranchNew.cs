/*
 * Shows a full-screen choice between two cards for one branch of play. The constructor builds both
 * framed card panels and their icon, title and description slots once; init then fills them for a
 * given branch type from parallel tables indexed by that type, and calls base.init last. Tapping
 * either card writes 0 or 1 through LifeEngine.SetHackVal and starts the down animation, with the
 * mapping swapped for eSafeRisky.
 */
using System;
using System.Globalization;
using GameOfLife;
using GameOfLife.Life.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

namespace GameOfLife.Life
{
    public class ModeBranchNew : LifeModeNew
	{
        /// <summary>
        /// Values 0 to 4 index every per-branch table below; eNonBranch and eNumBranches both equal
        /// 5, past the end of those five-entry arrays, so init must receive one of the first five.
        /// </summary>
        public enum BranchType
        {
            eSchoolContinue = 0,
            eCareerPayRise,
            eFamilyContinue,
            eSafeRisky,
            eRetirementHome,

            eNonBranch,

            eNumBranches = eNonBranch,
        };

        private String[] s_pBranchTitleIDs = { "S_CHS_PTH", "S_CHSE_1", "S_CHS_PTH", "S_CHS_PTH", "S_YOU_RETIRE" };

        // card textures
        private readonly String[] s_LeftCardHashes  = { "books",  "iconGrad",  "iconBaby",  "smlSpinnerUI",         "retireMansion"  };
        private readonly String[] s_RightCardHashes = { "truckIcon",  "plusMoneyBig",  "truckIcon",  "iconComp"    ,      "retireCountry"  };

		/// <summary>
		/// For eSafeRisky the left card shows the S120_RIGHT string and the right card S120_LEFT;
		/// the tap handlers likewise swap which card writes 1.
		/// </summary>
		private readonly String[] s_pBranchCardStringIDs_Left = { "S53_LEFT", "S68_LEFT", "S91_LEFT", "S120_RIGHT", "S_YOU_RETIRE_LEFT" };
		private readonly String[] s_pBranchCardStringIDs_Right = { "BRANCH_CONTINUE", "S68_RIGHT", "BRANCH_CONTINUE", "S120_LEFT", "S_YOU_RETIRE_RIGHT" };

        private readonly UI.Button leftCard;
        private readonly UI.Button rightCard;

        private readonly UI.Image leftIcon;
        private readonly UI.Image rightIcon;

        private readonly UI.Image warningIcon;
        private readonly UI.Text leftTitle;
        private readonly UI.Text rightTitle;
        private readonly UI.Text leftDesc;
        private readonly UI.Text rightDesc;

        private BranchType  m_BranchType;
        /// <summary>
        /// String IDs for the lines under each card, looked up through Localization; an empty
        /// string hides that description.
        /// </summary>
        private String  m_LeftCardDetail;
        private String  m_RightCardDetail;

        private bool m_TouchPadShownOnEntry = false;

        public int m_hudColor;

        protected bool m_wasPaused = false;

        protected int kTopYOffset = 12;

        protected bool m_boardDrawPending = false;

        public ModeBranchNew()
		{
            m_pos = new Vector2(0, 480);
			m_mainLayout = new UI.Element(Vector2.Zero, new Vector2(800, 480));

            m_mainLayout.AddChild(new UI.LifeScreenBG(true));

            leftIcon = new UI.Image(new Vector2(125, 180), new Vector2(200, 200), "", UI.Image.eImageStyle.normal);
            rightIcon = new UI.Image(new Vector2(470, 180), new Vector2(200, 200), "", UI.Image.eImageStyle.normal);

            warningIcon = new UI.Image(new Vector2(300, 140), new Vector2(200, 200), "ui/stopSign", UI.Image.eImageStyle.normal);

            int fontOffset = 0;
            // Cultures whose name starts with ru, pt or de pass 27 instead of 0 as the font
            // offset, and only to the two titles; the descriptions always get 0.
            string cultureName = CultureInfo.CurrentCulture.Name;
            if (cultureName.StartsWith("ru") || cultureName.StartsWith("pt") || cultureName.StartsWith("de"))
                fontOffset = 27;


            leftTitle = new UI.Text(new Vector2(90, 107), new Vector2(280, 50), Color.Black, "", UI.Text.eTextStyle.normal, UI.Text.eTextAligment.center, "helvetica", fontOffset, true);
            rightTitle = new UI.Text(new Vector2(430, 107), new Vector2(280, 50), Color.Black, "", UI.Text.eTextStyle.normal, UI.Text.eTextAligment.center, "helvetica", fontOffset, true);
            leftDesc = new UI.Text(new Vector2(95, 343), new Vector2(275, 50), new Color(2, 151, 215, 255), "", UI.Text.eTextStyle.normal, UI.Text.eTextAligment.center, "georgiaVerySmall", 0, true);
            rightDesc = new UI.Text(new Vector2(435, 343), new Vector2(275, 50), new Color(2, 151, 215, 255), "", UI.Text.eTextStyle.normal, UI.Text.eTextAligment.center, "georgiaVerySmall", 0, true);

            #region card panla
            int x = 0;
            int y = 0;
            Vector2 pos;
            // left card panel
            pos = new Vector2(85, 60);
            x = 300;
            y = 380;

            // Top row: 68-pixel corners at x 0 and x 232 (300 - 68) with a 164-wide strip (300 -
            // 136) starting at x 68 between them.
            m_mainLayout.AddChild(new UI.Image(pos, new Vector2(68, 68), "ui/ChoosePopupLeftTop", UI.Image.eImageStyle.normal));
            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(68, 0), new Vector2(x - 136, 68), "ui/ChoosePopupTop", UI.Image.eImageStyle.normal));
            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(x - 68, 0), new Vector2(68, 68), "ui/ChoosePopupRightTop", UI.Image.eImageStyle.normal));

            // Side strips start under the top corners at y 68 and are 266 tall (380 - 114),
            // reaching y 334, so they run 10 pixels into the 56-pixel bottom corners that start at
            // y 324.
            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(0, 68), new Vector2(21, y - 114), "ui/ChoosePopupLeft", UI.Image.eImageStyle.normal));
            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(0, y - 56), new Vector2(56, 56), "ui/ChoosePopupLeftBottom", UI.Image.eImageStyle.normal));

            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(x - 32, 68), new Vector2(32, y - 114), "ui/ChoosePopupRight", UI.Image.eImageStyle.normal));
            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(x - 56, y - 56), new Vector2(56, 56), "ui/ChoosePopupRightBottom", UI.Image.eImageStyle.normal));

            // The bottom strip starts at x 56 and is 188 wide (300 - 112), meeting the
            // bottom-right corner at x 244.
            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(56, y - 56), new Vector2(x - 112, 56), "ui/ChoosePopupBottom", UI.Image.eImageStyle.normal));

            // The card button is 247 by 256 (x - 53, y - 124) at (21, 68), filling the space from
            // the 21-wide left strip to the right strip at x 268.
            leftCard = new UI.Button(pos + new Vector2(21, 68), new Vector2(x - 53, y - 124), Color.White, Color.White, "", "ui/ChoosePopupMid", "", UI.Image.eImageStyle.normal, UI.Text.eTextStyle.normal, UI.Text.eTextAligment.center, "georgiaSmall");
            m_mainLayout.AddChild(leftCard);

            // The header band at (18, 40) is 256 wide (x - 44) and 60 tall, so it covers the lower
            // part of the top row and the top 32 pixels of the card button.
            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(18, 40), new Vector2(x - 44, 60), "ui/ChoosePopupHeaderBackground", UI.Image.eImageStyle.normal));

            leftCard.SetOnClick(cardLeftImage_Tap);

            // right card panel
            pos = new Vector2(425, 60);
            x = 300;
            y = 380;

            m_mainLayout.AddChild(new UI.Image(pos, new Vector2(68, 68), "ui/ChoosePopupLeftTop", UI.Image.eImageStyle.normal));
            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(68, 0), new Vector2(x - 136, 68), "ui/ChoosePopupTop", UI.Image.eImageStyle.normal));
            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(x - 68, 0), new Vector2(68, 68), "ui/ChoosePopupRightTop", UI.Image.eImageStyle.normal));

            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(0, 68), new Vector2(21, y - 114), "ui/ChoosePopupLeft", UI.Image.eImageStyle.normal));
            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(0, y - 56), new Vector2(56, 56), "ui/ChoosePopupLeftBottom", UI.Image.eImageStyle.normal));

            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(x - 32, 68), new Vector2(32, y - 114), "ui/ChoosePopupRight", UI.Image.eImageStyle.normal));
            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(x - 56, y - 56), new Vector2(56, 56), "ui/ChoosePopupRightBottom", UI.Image.eImageStyle.normal));

            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(56, y - 56), new Vector2(x - 112, 56), "ui/ChoosePopupBottom", UI.Image.eImageStyle.normal));

            rightCard = new UI.Button(pos + new Vector2(21, 68), new Vector2(x - 53, y - 124), Color.White, Color.White, "", "ui/ChoosePopupMid", "", UI.Image.eImageStyle.normal, UI.Text.eTextStyle.normal, UI.Text.eTextAligment.center, "georgiaSmall");
            m_mainLayout.AddChild(rightCard);

            m_mainLayout.AddChild(new UI.Image(pos + new Vector2(18, 40), new Vector2(x - 44, 60), "ui/ChoosePopupHeaderBackground", UI.Image.eImageStyle.normal));

            rightCard.SetOnClick(cardRightImage_Tap);

            #endregion

            m_mainLayout.AddChild(leftIcon);
            m_mainLayout.AddChild(rightIcon);

            m_mainLayout.AddChild(leftDesc);
            m_mainLayout.AddChild(rightDesc);

            m_mainLayout.AddChild(leftTitle);
            m_mainLayout.AddChild(rightTitle);

            m_mainLayout.AddChild(warningIcon);
		}

        /// <summary>
        /// setBranchType reads the fields assigned just before it, so they must be set first;
        /// m_wasPaused is cleared on every entry.
        /// </summary>
        public void init(BranchType branchType, String pLeftCardDetail, String pRightCardDetail)
        {
            m_wasPaused = false;

            m_BranchType = branchType;
            m_LeftCardDetail = pLeftCardDetail;
            m_RightCardDetail = pRightCardDetail;

            setBranchType();

            base.init();
        }

        private void  setBranchType()
        {
            displayAppropriateTitleArea(m_BranchType);

            // Retirement cards get smaller 160 by 150 icons at their own positions; every other
            // branch uses 230 by 230.
            if (m_BranchType == BranchType.eRetirementHome)
            {
                leftIcon.SetSize(new Vector2(160, 150));
                rightIcon.SetSize(new Vector2(160, 150));

                leftIcon.SetPos(new Vector2(150,160));
                rightIcon.SetPos(new Vector2(495, 160));
            }
            else
            {
                leftIcon.SetSize(new Vector2(230, 230));
                rightIcon.SetSize(new Vector2(230, 230));
                leftIcon.SetPos(new Vector2(110, 175));
                rightIcon.SetPos(new Vector2(460, 165));
            }

            // icons and texts
            setCardLabelText(m_BranchType);
            // Every current entry in both texture tables is non-empty, so the hidden case applies
            // only if an entry is blanked; names are prefixed with ui/ to form the texture path.
            String pLeftCardHash = s_LeftCardHashes[(int)m_BranchType];

            if (pLeftCardHash != "")
            {
                leftIcon.SetVisible(true);
                leftIcon.SetTexture("ui/" + pLeftCardHash);
            }
            else
            {
                leftIcon.SetVisible(false);
            }

            String pRightCardHash = s_RightCardHashes[(int)m_BranchType];

            if (pRightCardHash != "")
            {
                rightIcon.SetVisible(true);
                rightIcon.SetTexture("ui/" + pRightCardHash);
            }
            else
            {
                rightIcon.SetVisible(false);
            }

            // Only the empty string hides the description; a null detail is not equal to "" and is
            // passed on to GetString.
            if (m_LeftCardDetail != "")
            {
                leftDesc.SetText(Localization.Instance.GetString(m_LeftCardDetail));
                leftDesc.SetVisible(true);
            }
            else
            {
                leftDesc.SetVisible(false);
            }

            if (m_RightCardDetail != "")
            {
                rightDesc.SetText(Localization.Instance.GetString(m_RightCardDetail));
                rightDesc.SetVisible(true);
            }
            else
            {
                rightDesc.SetVisible(false);
            }
        }

		/// <summary>
		/// Every branch except eRetirementHome shows the stop sign.
		/// </summary>
		private Boolean		branchHasStop(BranchType branchType)
		{
            if (branchType == BranchType.eRetirementHome)
                return false;

			return true;
		}

		private void displayAppropriateTitleArea(BranchType branchType )
		{
            if (branchHasStop(branchType))
            {
                warningIcon.SetVisible(true);
            }
            else
            {
                warningIcon.SetVisible(false);
            }
		}

        private void setCardLabelText(BranchType branchType)
        {
            leftTitle.SetText(Localization.Instance.GetString(s_pBranchCardStringIDs_Left[(int)branchType]));
            rightTitle.SetText(Localization.Instance.GetString(s_pBranchCardStringIDs_Right[(int)branchType]));
        }

        /// <summary>
        /// Left writes 0 and right writes 1, except for eSafeRisky where left writes 1 and right
        /// writes 0; either tap then starts the down animation.
        /// </summary>
        private void cardLeftImage_Tap()
        {
            if (m_BranchType == BranchType.eSafeRisky)
                LifeEngine.Instance.SetHackVal(1);
            else
                LifeEngine.Instance.SetHackVal(0);

            StartAnimDown();
        }

        private void cardRightImage_Tap()
        {
            if (m_BranchType == BranchType.eSafeRisky)
                LifeEngine.Instance.SetHackVal(0);
            else
                LifeEngine.Instance.SetHackVal(1);

            StartAnimDown();
        }

        /// <summary>
        /// Returns true for every branch type without changing any state.
        /// </summary>
        public override bool OnBackKey()
        {
            return true;
        }
    }
}
