/*
 * BoardSpace models one square of the game board. Read builds it from one comma-separated record,
 * taking each field through GetToken. Process and ProcessPostAnim apply the square's effect to a
 * landing Player, through Board, SoundManager and the Player's cash and family calls. GetHudColor,
 * IsStopSpace, IsPauseSpace and GetPortrait classify the square by its type. All of these read the
 * fields Read fills, so a square that has not been read reports the default type kPayBank with
 * parameter zero.
 */
using Microsoft.Xna.Framework;
using System;
namespace GameOfLife.Life
{
	public class BoardSpace
	{
		private const int MAX_BOARD_STRID_LEN = 8;

		/// <summary>
		/// Centre of the 100-unit sphere that Intersect tests against; the constructor sets it to
		/// zero and nothing in this class changes it.
		/// </summary>
		public Vector3 m_WorldPosition;

		public CIwPathNurbs m_CarPath;

		public float m_Distance;

		public int m_id;

		/// <summary>
		/// Scaled board coordinate: Read multiplies the file value by 7 and subtracts 2000, so a
		/// token of 300 gives 2100 - 2000 = 100.
		/// </summary>
		public int m_x;

		public int m_y;

		public int m_skidX;

		public int m_skidY;

		/// <summary>
		/// Read sets this to the numeric id minus one, so record id 1 maps to index 0.
		/// </summary>
		public int m_skidImageIdx;

		private int m_carSpriteFrame;

		/// <summary>
		/// Read keeps the whole token. Branch squares compare it against "S91" and "S120" to choose
		/// their branch type.
		/// </summary>
		public string m_textId;

		/// <summary>
		/// Raw unsigned value from the record's last field, returned unchanged by
		/// GetCarCameraFlags.
		/// </summary>
		private uint m_CarCameraFlags;

		public BoardSpace.SpaceType m_spaceType;

		public ModeBranchNew.BranchType m_branchType;

		/// <summary>
		/// Meaning depends on m_spaceType. For most types it is a plain amount. For kPayPerChild,
		/// kPaySchoolFees and kHolidayWithKids it packs a flat amount in the high 16 bits and a
		/// per-child amount in the low 16. On kTax, -1 selects the collecting branch. On kBaby, 2
		/// selects twins.
		/// </summary>
		public int m_parm;

		public int m_nextSpace;

		public bool m_CarPathStart;

		public Carpath m_CarPath_new;

		/// <summary>
		/// When set, Process returns without effect, and IsPauseSpace reports true while
		/// XBLAService is in trial mode.
		/// </summary>
		public bool m_endTrialSpace;

        /// <summary>
        /// Only these five fields are set here; the rest keep their zero or null defaults until
        /// Read runs.
        /// </summary>
        public BoardSpace()
		{
			this.m_WorldPosition = Vector3.Zero;
			this.m_CarPath = null;
			this.m_Distance = 0f;
			this.m_CarPathStart = false;
			this.m_endTrialSpace = false;
		}

		~BoardSpace()
		{
		}

		/// <summary>
		/// Fields are consumed in a fixed order: id, x, y, sprite frame, text id, type code,
		/// parameter, next space, camera flags. Except for the parameter, a non-numeric token makes
		/// Convert throw FormatException and ends the read part-way.
		/// </summary>
		public void Read(FGDataReader pDataReader)
		{
			string text;
			BoardSpace.GetToken(pDataReader, out text);
			this.m_id = Convert.ToInt32(text);
			this.m_skidImageIdx = Convert.ToInt32(text) - 1;
			BoardSpace.GetToken(pDataReader, out text);
			this.m_x = Convert.ToInt32(text) * 7 - 2000;
			BoardSpace.GetToken(pDataReader, out text);
			this.m_y = Convert.ToInt32(text) * 7;
			BoardSpace.GetToken(pDataReader, out text);
			this.m_carSpriteFrame = Convert.ToInt32(text);
			BoardSpace.GetToken(pDataReader, out text);
			int length = text.Length;
			if (length > MAX_BOARD_STRID_LEN)
			{
				length = MAX_BOARD_STRID_LEN;
			}
			this.m_textId = text;
			// Reset before the type code is matched, because only a few codes assign a branch
			// type.
			this.m_branchType = ModeBranchNew.BranchType.eNonBranch;
			// An unrecognised code matches no branch and leaves m_spaceType at its previous value.
			BoardSpace.GetToken(pDataReader, out text);
			if (text == "PB")
			{
				this.m_spaceType = BoardSpace.SpaceType.kPayBank;
			}
			else if (text == "CB")
			{
				this.m_spaceType = BoardSpace.SpaceType.kCollectFromBank;
			}
			else if (text == "LF")
			{
				this.m_spaceType = BoardSpace.SpaceType.kLife;
			}
			else if (text == "TX")
			{
				this.m_spaceType = BoardSpace.SpaceType.kTax;
			}
			else if (text == "LJ")
			{
				this.m_spaceType = BoardSpace.SpaceType.kLoseJob;
			}
			else if (text == "BB")
			{
				this.m_spaceType = BoardSpace.SpaceType.kBaby;
			}
			else if (text == "S2")
			{
				this.m_spaceType = BoardSpace.SpaceType.kSpinToWin;
			}
			else if (text == "PD")
			{
				this.m_spaceType = BoardSpace.SpaceType.kPayDay;
			}
			else if (text == "PR")
			{
				this.m_spaceType = BoardSpace.SpaceType.kPayRaise;
			}
			else if (text == "CC")
			{
				this.m_spaceType = BoardSpace.SpaceType.kCollegeCareer;
			}
			else if (text == "GM")
			{
				this.m_spaceType = BoardSpace.SpaceType.kGetMarried;
			}
			else if (text == "SH")
			{
				this.m_spaceType = BoardSpace.SpaceType.kBuyStarterHome;
			}
			else if (text == "CJ")
			{
				this.m_spaceType = BoardSpace.SpaceType.kChangeCareer;
				this.m_branchType = ModeBranchNew.BranchType.eCareerPayRise;
			}
			else if (text == "BH")
			{
				this.m_spaceType = BoardSpace.SpaceType.kBuyBetterHome;
			}
			else if (text == "BR")
			{
				this.m_spaceType = BoardSpace.SpaceType.kBranch;
				// Any other text id on a BR square keeps eNonBranch.
				if (this.m_textId == "S91")
				{
					this.m_branchType = ModeBranchNew.BranchType.eFamilyContinue;
				}
				else if (this.m_textId == "S120")
				{
					this.m_branchType = ModeBranchNew.BranchType.eSafeRisky;
				}
			}
			else if (text == "LS")
			{
				this.m_spaceType = BoardSpace.SpaceType.kLawsuit;
			}
			else if (text == "BM")
			{
				this.m_spaceType = BoardSpace.SpaceType.kBorrowMoney;
			}
			else if (text == "NL")
			{
				this.m_spaceType = BoardSpace.SpaceType.kNullSpace;
			}
			else if (text == "MT")
			{
				this.m_spaceType = BoardSpace.SpaceType.kMissNextTurn;
			}
			else if (text == "EL")
			{
				this.m_spaceType = BoardSpace.SpaceType.kElope;
			}
			else if (text == "SW")
			{
				this.m_spaceType = BoardSpace.SpaceType.kShareTheWealth;
			}
			else if (text == "SA")
			{
				this.m_spaceType = BoardSpace.SpaceType.kSpinAgain;
			}
			else if (text == "PC")
			{
				this.m_spaceType = BoardSpace.SpaceType.kPayPerChild;
			}
			else if (text == "OC")
			{
				this.m_spaceType = BoardSpace.SpaceType.kOtherPayPerChild;
			}
			else if (text == "PN")
			{
				this.m_spaceType = BoardSpace.SpaceType.kPension;
			}
			else if (text == "RT")
			{
				this.m_spaceType = BoardSpace.SpaceType.kRetire;
				this.m_branchType = ModeBranchNew.BranchType.eRetirementHome;
			}
			else if (text == "B5")
			{
				this.m_spaceType = BoardSpace.SpaceType.kBranchOrPay50K;
				this.m_branchType = ModeBranchNew.BranchType.eSchoolContinue;
			}
			else if (text == "WC")
			{
				this.m_spaceType = BoardSpace.SpaceType.kWinCompetition;
			}
			else if (text == "SF")
			{
				this.m_spaceType = BoardSpace.SpaceType.kPaySchoolFees;
			}
			else if (text == "HD")
			{
				this.m_spaceType = BoardSpace.SpaceType.kHoliday;
			}
			else if (text == "HK")
			{
				this.m_spaceType = BoardSpace.SpaceType.kHolidayWithKids;
			}
			else if (text == "HL")
			{
				this.m_spaceType = BoardSpace.SpaceType.kHolidayLifeEvent;
			}
			BoardSpace.GetToken(pDataReader, out text);
			// Per-child types expect "flat&perChild"; every other type expects one integer.
			if (this.m_spaceType != BoardSpace.SpaceType.kPayPerChild && this.m_spaceType != BoardSpace.SpaceType.kPaySchoolFees && this.m_spaceType != BoardSpace.SpaceType.kHolidayWithKids)
			{
				// A non-numeric parameter on the plain path becomes 0 instead of throwing.
				try
				{
					this.m_parm = Convert.ToInt32(text);
				}
				catch
				{
					this.m_parm = 0;
				}
			}
			else
			{
				// Without an '&', IndexOf returns -1 and Substring throws
				// ArgumentOutOfRangeException.
				int ampIndex = text.IndexOf('&');
				string flatText = text.Substring(0, ampIndex);
				string perChildText = text.Substring(ampIndex + 1);
				int flat = Convert.ToInt32(flatText);
				int perChild = Convert.ToInt32(perChildText);
				// Both halves must lie in 0..65535 to decode cleanly. For example "10&5" packs to
				// 10 * 65536 + 5 = 655365.
				this.m_parm = (flat << 16 | perChild);
			}
			BoardSpace.GetToken(pDataReader, out text);
			this.m_nextSpace = Convert.ToInt32(text);
			BoardSpace.GetToken(pDataReader, out text);
			this.m_CarCameraFlags = Convert.ToUInt32(text);
		}

		/// <summary>
		/// Returns the distance along the ray to a 100-unit sphere around m_WorldPosition, or null
		/// when the ray misses it.
		/// </summary>
		public float? Intersect(Ray ray)
		{
			BoundingSphere boundingSphere = new BoundingSphere(this.m_WorldPosition, 100f);
			return ray.Intersects(boundingSphere);
		}

		/// <summary>
		/// Reads one byte at a time until a comma, newline or NUL. Carriage returns and bytes of
		/// 0x80 or above are dropped, and the ending comma is consumed but not kept. A record's
		/// last field ends at its newline, so "7\r\n" yields "7".
		/// </summary>
		public static void GetToken(FGDataReader pDataReader, out string pToken)
		{
			char c = ' ';
			string text = "";
			while (c != ',')
			{
				c = (char)pDataReader.readByte();
				if (c == '\n' || c == '\0')
				{
					break;
				}
				if (c != '\r' && c < '\u0080' && c != ',')
				{
					text += c;
				}
			}
			pToken = text;
		}

		public int nextSpace()
		{
			return this.m_nextSpace;
		}

		/// <summary>
		/// Applies effects the moment a player lands. Each money case passes the same signed amount
		/// to Board's transfer display and to transactCash, so the two stay in step. Types without
		/// a case do nothing here.
		/// </summary>
		public void Process(Player pPlayer, Hud pHud)
		{
			if (this.m_endTrialSpace)
			{
				return;
			}
			switch (this.m_spaceType)
			{
			case BoardSpace.SpaceType.kPayBank:
			{
				Board.Instance.EnterMoneyTransferWithBank(pPlayer.getCharacter(), -this.m_parm);
				pPlayer.transactCash(-this.m_parm);
				SoundManager.Instance.PlaySound(SoundManager.Sounds.eLostMoney, false);
				break;
			}
			case BoardSpace.SpaceType.kCollectFromBank:
			{
				Board.Instance.EnterMoneyTransferWithBank(pPlayer.getCharacter(), this.m_parm);
				pPlayer.transactCash(this.m_parm);
				SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
				break;
			}
			case BoardSpace.SpaceType.kPayDay:
			{
				Board.Instance.EnterMoneyTransferWithBank(pPlayer.getCharacter(), pPlayer.getSalary());
				pPlayer.transactCash(pPlayer.getSalary());
				SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
				break;
			}
			case BoardSpace.SpaceType.kPayRaise:
			{
				// The payout uses the salary before payRaise is applied.
				Board.Instance.EnterMoneyTransferWithBank(pPlayer.getCharacter(), pPlayer.getSalary());
				pPlayer.transactCash(pPlayer.getSalary());
				pPlayer.payRaise();
				SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
				break;
			}
			case BoardSpace.SpaceType.kTax:
			{
				// Parameter -1 makes the player collect the tax amount; any other value has the
				// player pay it through payTaxes. A zero amount skips only the transfer display,
				// not the cash call or the sound.
				int amount = pPlayer.getTaxes();
				if (this.m_parm == -1)
				{
					if (amount != 0)
					{
						Board.Instance.EnterMoneyTransferWithBank(pPlayer.getCharacter(), amount);
					}
					pPlayer.transactCash(pPlayer.getTaxes());
					SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
				}
				else
				{
					if (amount != 0)
					{
						Board.Instance.EnterMoneyTransferWithBank(pPlayer.getCharacter(), -amount);
					}
					pPlayer.payTaxes();
					SoundManager.Instance.PlaySound(SoundManager.Sounds.eLostMoney, false);
					SoundManager.Instance.Vibrate(SoundManager.kVibrateTime);
				}
				break;
			}
			case BoardSpace.SpaceType.kBorrowMoney:
			{
				pPlayer.goToCollege();
				break;
			}
			case BoardSpace.SpaceType.kMissNextTurn:
			{
				pPlayer.loseNextTurn(true);
				SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerSchool, false);
				break;
			}
			case BoardSpace.SpaceType.kPayPerChild:
			{
				// A zero result skips the transfer, the cash change and the sound together.
				int amount = BoardSpace.calcPayPerChild(pPlayer, this.m_parm);
				if (amount == 0)
				{
					break;
				}
				Board.Instance.EnterMoneyTransferWithBank(pPlayer.getCharacter(), -amount);
				pPlayer.transactCash(-amount);
				SoundManager.Instance.PlaySound(SoundManager.Sounds.eLostMoney, false);
				break;
			}
			case BoardSpace.SpaceType.kWinCompetition:
			{
				Board.Instance.EnterMoneyTransferWithBank(pPlayer.getCharacter(), this.m_parm);
				pPlayer.transactCash(this.m_parm);
				SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerWinCompetition, false);
				break;
			}
			case BoardSpace.SpaceType.kPaySchoolFees:
			{
				int amount = BoardSpace.calcPayPerChild(pPlayer, this.m_parm);
				if (amount == 0)
				{
					break;
				}
				Board.Instance.EnterMoneyTransferWithBank(pPlayer.getCharacter(), -amount);
				pPlayer.transactCash(-amount);
				SoundManager.Instance.PlaySound(SoundManager.Sounds.eSchoolFees, false);
				break;
			}
			case BoardSpace.SpaceType.kHoliday:
			{
				Board.Instance.EnterMoneyTransferWithBank(pPlayer.getCharacter(), -this.m_parm);
				pPlayer.transactCash(-this.m_parm);
				SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerHoliday, false);
				break;
			}
			case BoardSpace.SpaceType.kHolidayWithKids:
			{
				int amount = BoardSpace.calcPayPerChild(pPlayer, this.m_parm);
				if (amount == 0)
				{
					break;
				}
				Board.Instance.EnterMoneyTransferWithBank(pPlayer.getCharacter(), -amount);
				pPlayer.transactCash(-amount);
				SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerHoliday, false);
				break;
			}
			}
		}

		/// <summary>
		/// Family changes that are applied after the landing animation; all other types do nothing
		/// here.
		/// </summary>
		public void ProcessPostAnim(Player pPlayer, Hud pHud)
		{
			switch (this.m_spaceType)
			{
			case BoardSpace.SpaceType.kGetMarried:
			{
				pPlayer.addSpouse();
				break;
			}
			case BoardSpace.SpaceType.kBaby:
			{
				if (this.m_parm == 2)
				{
					// For a non-negative rand result this gives 0 or 1, which is passed on to
					// addTwins.
					int count_delta_m = LifeEngine.Instance.rand() % 2;
					pPlayer.addTwins(count_delta_m);
				}
				else
				{
					pPlayer.addChild(this.m_parm);
				}
				break;
			}
			}
		}

		/// <summary>
		/// Returns 2 for pay squares, 3 for decision squares, 4 for lawsuits and 1 for everything
		/// else.
		/// </summary>
		public int GetHudColor()
		{
			switch (this.m_spaceType)
			{
			case BoardSpace.SpaceType.kPayDay:
			case BoardSpace.SpaceType.kPayRaise:
				return 2;
			case BoardSpace.SpaceType.kCollegeCareer:
			case BoardSpace.SpaceType.kGetMarried:
			case BoardSpace.SpaceType.kBuyStarterHome:
			case BoardSpace.SpaceType.kChangeCareer:
			case BoardSpace.SpaceType.kBuyBetterHome:
			case BoardSpace.SpaceType.kBranch:
			case BoardSpace.SpaceType.kBranchOrPay50K:
				return 3;
			case BoardSpace.SpaceType.kLawsuit:
				return 4;
			default:
				return 1;
			}
		}

		/// <summary>
		/// True for the decision and branch types, including kRetire, which is not coloured 3 by
		/// GetHudColor.
		/// </summary>
		public bool IsStopSpace()
		{
			switch (this.m_spaceType)
			{
			case BoardSpace.SpaceType.kCollegeCareer:
			case BoardSpace.SpaceType.kGetMarried:
			case BoardSpace.SpaceType.kBuyStarterHome:
			case BoardSpace.SpaceType.kChangeCareer:
			case BoardSpace.SpaceType.kBuyBetterHome:
			case BoardSpace.SpaceType.kBranch:
			case BoardSpace.SpaceType.kRetire:
			case BoardSpace.SpaceType.kBranchOrPay50K:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Returns 1 for squares where the player gains or meets an event, 2 for losses and 0 for
		/// the rest. Tax follows its parameter: -1 means collecting, so it returns 1.
		/// </summary>
		private int GetPortrait()
		{
			switch (this.m_spaceType)
			{
			case BoardSpace.SpaceType.kCollectFromBank:
			case BoardSpace.SpaceType.kLife:
			case BoardSpace.SpaceType.kBaby:
			case BoardSpace.SpaceType.kSpinToWin:
			case BoardSpace.SpaceType.kPayDay:
			case BoardSpace.SpaceType.kPayRaise:
			case BoardSpace.SpaceType.kGetMarried:
			case BoardSpace.SpaceType.kLawsuit:
			case BoardSpace.SpaceType.kElope:
			case BoardSpace.SpaceType.kSpinAgain:
			case BoardSpace.SpaceType.kPension:
			case BoardSpace.SpaceType.kWinCompetition:
			case BoardSpace.SpaceType.kHolidayLifeEvent:
				return 1;
			case BoardSpace.SpaceType.kPayBank:
			case BoardSpace.SpaceType.kLoseJob:
			case BoardSpace.SpaceType.kMissNextTurn:
			case BoardSpace.SpaceType.kOtherPayPerChild:
			case BoardSpace.SpaceType.kPaySchoolFees:
			case BoardSpace.SpaceType.kHoliday:
				return 2;
			case BoardSpace.SpaceType.kTax:
				// Matches Process, where a parameter of -1 makes the player collect the tax
				// amount.
				if (this.m_parm == -1)
				{
					return 1;
				}
				return 2;
			default:
				return 0;
			}
		}

		/// <summary>
		/// The trial check comes first, so an end-of-trial square pauses whatever its type.
		/// </summary>
		public bool IsPauseSpace()
		{
			if (this.m_endTrialSpace && XBLAService.Instance.IsTrial())
			{
				return true;
			}
			switch (this.m_spaceType)
			{
			case BoardSpace.SpaceType.kPayDay:
			case BoardSpace.SpaceType.kPayRaise:
				return true;
			default:
				return false;
			}
		}

		public uint GetCarCameraFlags()
		{
			return this.m_CarCameraFlags;
		}

		public int GetCarSpriteFrame()
		{
			return this.m_carSpriteFrame;
		}

		/// <summary>
		/// Reverses Read's packing. Masking with a long and shifting recovers flat amounts up to
		/// 65535 even when the packed int is negative. For example, parm 655365 with two children
		/// gives 10 + 5 * 2 = 20.
		/// </summary>
		public static int calcPayPerChild(Player pPlayer, int parm)
		{
			int flat = (int)((parm & 4294901760L) >> 16);
			int perChild = parm & 65535;
			int[] carOccupants = pPlayer.getCarOccupants();
			int numKids = 0;
			// Occupant slots 0 and 1 are not counted; any later slot holding a value other than -1
			// counts as one child.
			for (int i = 2; i < Player.kNumPeople; i++)
			{
				if (carOccupants[i] != -1)
				{
					numKids++;
				}
			}
			// Without this check the result would also be 0, so the early return only shortens
			// that case.
			if (flat == 0 && numKids == 0)
			{
				return 0;
			}
			return flat + perChild * numKids;
		}

		/// <summary>
		/// Inverse of the code table in Read; a value outside the enum yields "unknown".
		/// </summary>
		private string space2string(BoardSpace.SpaceType type)
		{
			switch (type)
			{
			case BoardSpace.SpaceType.kPayBank:
				return "PB";
			case BoardSpace.SpaceType.kCollectFromBank:
				return "CB";
			case BoardSpace.SpaceType.kLife:
				return "LF";
			case BoardSpace.SpaceType.kTax:
				return "TX";
			case BoardSpace.SpaceType.kLoseJob:
				return "LJ";
			case BoardSpace.SpaceType.kBaby:
				return "BB";
			case BoardSpace.SpaceType.kSpinToWin:
				return "S2";
			case BoardSpace.SpaceType.kPayDay:
				return "PD";
			case BoardSpace.SpaceType.kPayRaise:
				return "PR";
			case BoardSpace.SpaceType.kCollegeCareer:
				return "CC";
			case BoardSpace.SpaceType.kGetMarried:
				return "GM";
			case BoardSpace.SpaceType.kBuyStarterHome:
				return "SH";
			case BoardSpace.SpaceType.kChangeCareer:
				return "CJ";
			case BoardSpace.SpaceType.kBuyBetterHome:
				return "BH";
			case BoardSpace.SpaceType.kBranch:
				return "BR";
			case BoardSpace.SpaceType.kLawsuit:
				return "LS";
			case BoardSpace.SpaceType.kBorrowMoney:
				return "BM";
			case BoardSpace.SpaceType.kNullSpace:
				return "NL";
			case BoardSpace.SpaceType.kMissNextTurn:
				return "MT";
			case BoardSpace.SpaceType.kElope:
				return "EL";
			case BoardSpace.SpaceType.kSpinAgain:
				return "SA";
			case BoardSpace.SpaceType.kPayPerChild:
				return "PC";
			case BoardSpace.SpaceType.kOtherPayPerChild:
				return "OC";
			case BoardSpace.SpaceType.kPension:
				return "PN";
			case BoardSpace.SpaceType.kRetire:
				return "RT";
			case BoardSpace.SpaceType.kBranchOrPay50K:
				return "B5";
			case BoardSpace.SpaceType.kShareTheWealth:
				return "SW";
			case BoardSpace.SpaceType.kWinCompetition:
				return "WC";
			case BoardSpace.SpaceType.kPaySchoolFees:
				return "SF";
			case BoardSpace.SpaceType.kHoliday:
				return "HD";
			case BoardSpace.SpaceType.kHolidayWithKids:
				return "HK";
			case BoardSpace.SpaceType.kHolidayLifeEvent:
				return "HL";
			default:
				return "unknown";
			}
		}

		public enum Camera
		{
			kChaseCamera,
			kCircleCamera,
			kTopDownCamera,
			kMaxCarCameras,
			/// <summary>
			/// Has the value 7, which equals 1 | 2 | 4.
			/// </summary>
			kAllCameras = 7
		}

		/// <summary>
		/// Declaration order fixes the numeric values, and the first member, kPayBank, is the
		/// default for an unread square.
		/// </summary>
		public enum SpaceType
		{
			kPayBank,
			kCollectFromBank,
			kLife,
			kTax,
			kLoseJob,
			kBaby,
			kSpinToWin,
			kPayDay,
			kPayRaise,
			kCollegeCareer,
			kGetMarried,
			kBuyStarterHome,
			kChangeCareer,
			kBuyBetterHome,
			kBranch,
			kLawsuit,
			kBorrowMoney,
			kNullSpace,
			kMissNextTurn,
			kElope,
			kSpinAgain,
			kPayPerChild,
			kOtherPayPerChild,
			kPension,
			kRetire,
			kBranchOrPay50K,
			kShareTheWealth,
			kWinCompetition,
			kPaySchoolFees,
			kHoliday,
			kHolidayWithKids,
			kHolidayLifeEvent
		}
	}
}
