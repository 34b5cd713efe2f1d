/*
 * Holds one player's game state: cash, loans, career, house, share-the-wealth and life cards, car
 * occupants, investment, retirement and a queue of pending events. init resets a player to
 * starting values and links it to its car both ways. save writes the fields in a fixed binary
 * order, and load reads them back in that same order, rebuilding cards from their ids through the
 * card factories. Cash changes go through transactCash, which takes 20000 loans until the balance
 * is no longer negative. AI helpers choose Spin-to-Win bets and investment purchases from
 * LifeEngine random rolls.
 */
using System.Collections.Generic;
using GameOfLife.Life.Templates;
using Microsoft.Xna.Framework;
using System.IO;

namespace GameOfLife.Life
{
    public class Player
    {
        /// <summary>
        /// Values 0 to 3 are the four playable characters and nNumCharacters is their count, 4;
        /// kInvalidCharacter is -1, and load maps it to a null name.
        /// </summary>
        public enum Character
        {
            kBob,
            kRachel,
            kJohn,
            kMary,
            nNumCharacters,

            kInvalidCharacter = -1
        }

        /// <summary>
        /// Portrait types passed to setPortrait, which ignores kNormal.
        /// </summary>
        public const int kNormal = 0;
        public const int kHappy = 1;
        public const int kSad = 2;
        public const int kFramed = 3;
        /// <summary>
        /// Size of m_people: slot 0 is the player, slot 1 normally the spouse, and slots 2 and up
        /// hold children.
        /// </summary>
        public const int kNumPeople = 16;
        public const int kNumCarSpaces = 6;
        /// <summary>
        /// Values stored in m_people slots; -1 in a slot means it is empty.
        /// </summary>
        public const int kMale = 0;
        public const int kFemale = 1;

        public const int kCareerNone = 0;

        public const int kPortraitAnimTime = 200;
        public const int kIdleTimerBaseInterval = 3000;
        public const int kIdleTimerRandomInterval = 3000;

        /// <summary>
        /// Percent threshold that willBuyInvestment compares its roll against.
        /// </summary>
        protected const int kAIInvestmentChance = 10;

        protected bool m_InitialPegsSpawned;

        private bool m_SpinEnabled;

        /// <summary>
        /// Board space id, or -1 when the car is not placed; save refreshes it from the car before
        /// writing it.
        /// </summary>
        protected int m_boardSpace;
        /// <summary>
        /// transactCash keeps this at zero or above by taking loans.
        /// </summary>
        protected int m_cash;
        protected Character m_character;
        private bool m_chosenPath;
        protected bool m_college;
        protected int m_color;
        /// <summary>
        /// Next free slot in m_people for addPerson; it starts at 1 because slot 0 is the player.
        /// </summary>
        protected int m_currHole;
        protected int m_currPortrait;
        protected bool m_drawingIdle;
        protected FGTimer m_idleTimer;
        protected bool m_inGame;
        /// <summary>
        /// Chosen investment number, or -1 for none; it is zero-based, while wonInvestment receives
        /// a one-based number.
        /// </summary>
        protected int m_invest;

        public int m_investmentWonNum;
        protected bool m_isAI;
        protected bool m_isRemote;
        protected bool m_isRetired;
        protected bool m_loseNextTurn;
        protected bool m_lostJobCollege;
        /// <summary>
        /// Kept in step with m_pLifeCardList by addLifeCard and takeLifeCard; save writes this
        /// count ahead of the card denominations.
        /// </summary>
        protected int m_numLifeCards;
        /// <summary>
        /// Each loan adds 20000 in cash and costs 25000 to repay.
        /// </summary>
        protected int m_numLoans;

        /// <summary>
        /// How many leading entries of m_spin2WinNums hold the current choices.
        /// </summary>
        public int m_numSpin2WinChoices;
        protected Car m_pCar;
        protected CareerCard m_pCareer;
        protected Queue<Event> m_pEventQueue;

        protected HouseCard m_pHouse;

        //TRANSIENT DATA, DO NOT SAVE
        protected Event m_pLastEvent;

        protected List<LifeCard> m_pLifeCardList;
        /// <summary>
        /// Career held before the current one, set by takeJob, so loseJob can return it to the pile
        /// it came from.
        /// </summary>
        protected CareerCard m_pLostJob;

        protected string m_pName;
        protected List<ShareTheWealthCard> m_pShareTheWealthCards;
        protected int m_passNPlayId; //for pass'n'play.
        /// <summary>
        /// Amount added on top of the career's base salary, raised in 10000 steps by payRaise.
        /// </summary>
        protected int m_raises;
        protected int m_rank;
        /// <summary>
        /// -1 until retire stores the chosen retirement home.
        /// </summary>
        protected int m_retirementHome;

        //custom serialization
        protected int[] m_people = new int[kNumPeople];
        public int m_spin2WinWager;

        /// <summary>
        /// Fixed at 4 entries, so setSpin2Win can take at most 4 choices.
        /// </summary>
        public int[] m_spin2WinNums = new int[4];

        protected bool m_startedIdle;
        private bool m_tapOrSpinMsg;

        /// <summary>
        /// Set by addTwins after both children are added; each addChild clears it, so a later
        /// single birth reports false.
        /// </summary>
        protected bool m_twins;

        /// <summary>
        /// Creates the collections empty so the getters, addEvent and save work before init; -1 for
        /// the retirement home means not retired.
        /// </summary>
        public Player()
        {
            m_pLifeCardList = new List<LifeCard>();
            m_pCareer = null;
            m_pHouse = null;
            m_pShareTheWealthCards = new List<ShareTheWealthCard>();
            m_pEventQueue = new Queue<Event>();
            m_InitialPegsSpawned = false;
            m_college = false;
            m_lostJobCollege = false;
            m_retirementHome = -1;
            m_investmentWonNum = 0;
            m_SpinEnabled = true;
        }

        ~Player()
        {
            m_pLifeCardList.Clear();
            m_pCareer = null;
            m_pHouse = null;
            m_pShareTheWealthCards.Clear();
            m_pEventQueue.Clear();
        }

        public string getName()
        {
            return m_pName;
        }

        public int getNumLifeCards()
        {
            return m_numLifeCards;
        }

        public List<LifeCard> getLifeCards()
        {
            return m_pLifeCardList;
        }


        /// <summary>
        /// Loan principal, 20000 per loan; for example, 3 loans give 60000.
        /// </summary>
        public int getLoans()
        {
            return 20000 * m_numLoans;
        }

        /// <summary>
        /// Repayment owed, 25000 per loan; for example, 3 loans give 75000.
        /// </summary>
        public int getLoansPlusInterest()
        {
            return 25000 * m_numLoans;
        }

        public bool hadChosenPath()
        {
            return m_chosenPath;
        }

        public void setChosenPath(bool state)
        {
            m_chosenPath = state;
        }

        public void setCar(Car pCar)
        {
            m_pCar = pCar;
        }

        public Car getCar()
        {
            return m_pCar;
        }

        public bool isAI()
        {
            return m_isAI;
        }

        public void setAI(bool isAI)
        {
            m_isAI = isAI;
        }

        public bool isRemote()
        {
            return m_isRemote;
        }

        public void setRemote(bool isRemote)
        {
            m_isRemote = isRemote;
        }

        public int getCarColor()
        {
            return m_color;
        }

        /// <summary>
        /// The player's own sex is stored in occupant slot 0.
        /// </summary>
        public int getSex()
        {
            return m_people[0];
        }

        public bool hasInvestment()
        {
            return m_invest != -1;
        }

        public void setInvestment(int num)
        {
            m_invest = num;
        }

        /// <summary>
        /// num is one-based and m_invest is zero-based; for example, m_invest 4 wins when num is 5,
        /// and with no investment (-1) only a num of 0 would match.
        /// </summary>
        public bool wonInvestment(int num)
        {
            return num - 1 == m_invest;
        }

        public int getInvestment()
        {
            return m_invest;
        }

        public CareerCard getJob()
        {
            return m_pCareer;
        }

        public List<ShareTheWealthCard> getShareTheWealthCards()
        {
            return m_pShareTheWealthCards;
        }

        public void retire(int retirementHome)
        {
            m_isRetired = true;
            m_retirementHome = retirementHome;
        }

        public bool isRetired()
        {
            return m_isRetired;
        }

        public int getRetirementHome()
        {
            return m_retirementHome;
        }

        public void loseNextTurn(bool val)
        {
            m_loseNextTurn = val;
        }

        public bool lostNextTurn()
        {
            return m_loseNextTurn;
        }

        public void putInGame()
        {
            m_inGame = true;
        }

        public bool inGame()
        {
            return m_inGame;
        }

        public int getBoardSpaceIdx()
        {
            return m_boardSpace;
        }

        /// <summary>
        /// Each loan adds 20000 in cash; transactCash calls this one loan at a time.
        /// </summary>
        public void borrow(int numLoans)
        {
            m_numLoans += numLoans;
            m_cash += 20000 * numLoans;
        }

        public int getPNPId()
        {
            return m_passNPlayId;
        }

        /// <summary>
        /// Resets the per-game state: 10000 cash, no career, loans, raises or life-card count, rank
        /// and board space -1, no investment, a fresh event queue, and only the player in the car.
        /// </summary>
        public void init(int color, string pName, int sex, bool isAI, bool isRemote, ref Car pCar,
            Character character)
        {
            m_rank = -1;
            m_boardSpace = -1;
            m_color = color;
            m_pName = pName;
            m_cash = 10000;
            m_pCareer = null;
            m_numLoans = 0;
            m_raises = 0;
            m_numLifeCards = 0;

            // Slot 0 holds the player's sex, and every other slot is marked empty with -1.
            m_people[0] = sex;
            for (int i = 1; i < kNumPeople; i++)
            {
                m_people[i] = -1;
            }
            m_currHole = 1;
            m_pLostJob = null;

            m_isAI = isAI;
            m_isRemote = isRemote;
            m_currPortrait = 0;
            m_drawingIdle = false;
            m_startedIdle = false;

            // The car also receives a back-reference to this player, so the car and the player
            // point to each other.
            m_pCar = pCar;
            pCar.SetPlayer(this);

            m_invest = -1;
            m_isRetired = false;
            m_loseNextTurn = false;
            m_inGame = false;
            m_pLastEvent = null;
            m_pEventQueue = new Queue<Event>();

            m_character = character;
            // AI players start with spinning disabled and humans with it enabled.
            if (isAI)
            {
                SetSpinEnabled(false);
            }
            else
            {
                SetSpinEnabled(true);
            }
        }

        //custom save/load because of pointers.
        public void save(BinaryWriter pWriter)
        {
            // The write order here must match the read order in load field for field; cards are
            // saved as their ids, with -1 for none.
            pWriter.Write((int) m_character);
            pWriter.Write(m_color);
            pWriter.Write(m_passNPlayId);
            if (m_pCareer != null)
            {
                pWriter.Write(m_pCareer.m_id);
            }
            else
            {
                pWriter.Write(-1);
            }
            if (m_pLostJob != null)
            {
                pWriter.Write(m_pLostJob.m_id);
            }
            else
            {
                pWriter.Write(-1);
            }
            // A count is written first so load knows how many ids follow.
            int numSTW = m_pShareTheWealthCards.Count;
            pWriter.Write(numSTW);
            for (int i = 0; i < m_pShareTheWealthCards.Count; i++)
            {
                pWriter.Write(m_pShareTheWealthCards[i].m_id);
            }
            pWriter.Write(m_cash);
            pWriter.Write(m_numLoans);
            pWriter.Write(m_raises);
            pWriter.Write(m_college);
            // Writes the life-card count and then one denomination per listed card; load reads
            // exactly that count of denominations, so the count and the list must agree.
            pWriter.Write(m_numLifeCards);
            for (int i = 0; i < m_pLifeCardList.Count; i++)
            {
                pWriter.Write(m_pLifeCardList[i].m_denom);
            }
            if (m_pHouse != null)
            {
                pWriter.Write(m_pHouse.m_id);
            }
            else
            {
                pWriter.Write(-1);
            }
            for (int i = 0; i < kNumPeople; i++)
            {
                pWriter.Write(m_people[i]);
            }
            pWriter.Write(m_currHole);
            pWriter.Write(m_isAI);
            pWriter.Write(m_isRemote);
            pWriter.Write(m_invest);
            pWriter.Write(m_isRetired);
            pWriter.Write(m_retirementHome);
            pWriter.Write(m_loseNextTurn);
            pWriter.Write(m_inGame);
            // The board space is taken from the car's current space when the car is placed,
            // otherwise -1, so the stored index matches the board at save time.
            if (m_pCar != null && m_pCar.IsPlaced())
            {
                m_boardSpace = m_pCar.GetSpace().m_id;
            }
            else
            {
                m_boardSpace = -1;
            }
            pWriter.Write(m_boardSpace);
            // Writes the event count, then each event's own data in dequeue order, because
            // Queue.ToArray lists items from the front.
            int count = m_pEventQueue.Count;
            pWriter.Write(count);
            Event[] pEvents = m_pEventQueue.ToArray();
            for (int i = 0; i < count; i++)
            {
                pEvents[i].save(pWriter);
            }
            pWriter.Write(m_SpinEnabled);
            pWriter.Write(m_chosenPath);
        }

        /// <summary>
        /// Reads fields in the same order save wrote them, after resetting the player through init.
        /// It takes the car so init can link the two again.
        /// </summary>
        public void load(BinaryReader pReader, Car pCar)
        {
            int i;

            // The character id selects the localized name; an id outside the listed cases leaves
            // the name as an empty string.
            int character = pReader.ReadInt32();
            string pName = "";
            switch (character)
            {
                case (int) Character.kBob:
                    pName = Localization.Instance.GetString("S_PLYR_BOB");
                    break;
                case (int) Character.kRachel:
                    pName = Localization.Instance.GetString("S_PLYR_RACHEL");
                    break;
                case (int) Character.kJohn:
                    pName = Localization.Instance.GetString("S_PLYR_JOHN");
                    break;
                case (int) Character.kMary:
                    pName = Localization.Instance.GetString("S_PLYR_MARY");
                    break;
                case (int) Character.kInvalidCharacter:
                    pName = null;
                    break;

            }
            m_character = (Character) character;

            m_color = pReader.ReadInt32();
            int color = m_color;

            // init runs before the remaining reads, so its defaults, including sex 0, AI true and
            // the spin flag that follows from it, are replaced by the saved occupants and flags
            // read further down.
            init(color, pName, 0, true, false, ref pCar, m_character);
            m_passNPlayId = pReader.ReadInt32();
            // -1 means no current career; any other id is rebuilt through CareerCard.create, and
            // the lost job below is handled the same way.
            int careerId = pReader.ReadInt32();
            if (careerId != -1)
            {
                m_pCareer = CareerCard.create(careerId);
            }
            else
            {
                m_pCareer = null;
            }
            careerId = pReader.ReadInt32();
            if (careerId != -1)
            {
                m_pLostJob = CareerCard.create(careerId);
            }
            else
            {
                m_pLostJob = null;
            }
            // The share-the-wealth ids are added to the list in their saved order.
            int numSTW = pReader.ReadInt32();
            for (i = 0; i < numSTW; i++)
            {
                int stwId = pReader.ReadInt32();
                m_pShareTheWealthCards.Add(ShareTheWealthCard.create(stwId));
            }
            m_cash = pReader.ReadInt32();
            m_numLoans = pReader.ReadInt32();
            m_raises = pReader.ReadInt32();
            m_college = pReader.ReadBoolean();
            // Reads the saved count, then rebuilds one LifeCard per denomination.
            m_numLifeCards = pReader.ReadInt32();
            for (i = 0; i < m_numLifeCards; i++)
            {
                int denom = pReader.ReadInt32();
                if (i == 0)
                {
                    m_pLifeCardList.Add(new LifeCard(denom));
                }
                else
                {
                    m_pLifeCardList.Add(new LifeCard(denom));
                }
            }
            int houseId = pReader.ReadInt32();
            if (houseId != -1)
            {
                m_pHouse = HouseCard.create(houseId);
            }
            else
            {
                m_pHouse = null;
            }
            for (i = 0; i < kNumPeople; i++)
            {
                m_people[i] = pReader.ReadInt32();
            }
            m_currHole = pReader.ReadInt32();
            m_isAI = pReader.ReadBoolean();
            m_isRemote = pReader.ReadBoolean();
            m_invest = pReader.ReadInt32();
            m_isRetired = pReader.ReadBoolean();
            m_retirementHome = pReader.ReadInt32();
            m_loseNextTurn = pReader.ReadBoolean();
            m_inGame = pReader.ReadBoolean();
            // Only the index is restored; load does not place the car, which setBoardSpaceIdx
            // does.
            m_boardSpace = pReader.ReadInt32();
            // Events are reloaded in saved order, and m_pLastEvent ends as the last one enqueued,
            // the same state addEvent would leave.
            int pEvents = pReader.ReadInt32();
            if (pEvents == 0)
            {
                m_pEventQueue = new Queue<Event>();
                m_pLastEvent = null;
            }
            else
            {
                Event pEvent = new Event();
                pEvent.load(pReader);
                m_pEventQueue = new Queue<Event>();
                m_pEventQueue.Enqueue(pEvent);
                m_pLastEvent = pEvent;
                for (i = 1; i < pEvents; i++)
                {
                    pEvent = new Event();
                    pEvent.load(pReader);
                    m_pEventQueue.Enqueue(pEvent);
                    m_pLastEvent = pEvent;
                }
            }
            m_SpinEnabled = pReader.ReadBoolean();
            m_chosenPath = pReader.ReadBoolean();
        }

        public void SetSpinEnabled(bool aEnabled)
        {
            m_SpinEnabled = aEnabled;
        }

        public bool IsSpinEnabled()
        {
            return m_SpinEnabled;
        }

        /// <summary>
        /// Adds the card and increments the count so the two stay in step for save and
        /// takeLifeCard.
        /// </summary>
        public void addLifeCard(LifeCard pLifeCard)
        {
            m_pLifeCardList.Add(pLifeCard);
            m_numLifeCards++;
        }

        /// <summary>
        /// Keeps the previous career and its college flag so that loseJob can send that card back
        /// to the right pile. A human player who already had a career unlocks an achievement when
        /// changing it.
        /// </summary>
        public void takeJob(CareerCard pCareer, bool college)
        {
            m_lostJobCollege = m_college;

            m_college = college;

            if (m_pCareer != null)
            {
                m_pLostJob = m_pCareer;
                if (!m_isAI)
                {
                    XBLAService.Instance.UnlockAchievement(XBLAService.AchievementId.VarietIsTheSpiceOfLife);
                }
            }

            m_pCareer = pCareer;
        }

        /// <summary>
        /// Returns the previous job if there is one, otherwise the current job, to the college or
        /// career pile according to its flag, and resets raises to 0. For example, after takeJob(A,
        /// false) and then takeJob(B, true), this puts A back in the career pile and clears
        /// m_pLostJob. m_pCareer itself is not changed here.
        /// </summary>
        public void loseJob(CardPile pCareerCardPile, CardPile pCollegeCardPile)
        {
            m_raises = 0;
            CareerCard pJob;
            bool college;

            if (m_pLostJob != null)
            {
                pJob = m_pLostJob;
                college = m_lostJobCollege;
            }
            else
            {
                pJob = m_pCareer;
                college = m_college;
            }

            if (pJob != null)
            {
                if (college)
                {
                    pCollegeCardPile.putBack(pJob);
                }
                else
                {
                    pCareerCardPile.putBack(pJob);
                }
            }

            m_pLostJob = null;
        }

        /// <summary>
        /// Base salary plus raises, or 0 with no career.
        /// </summary>
        public int getSalary()
        {
            if (m_pCareer == null)
            {
                return 0;
            }
            return m_pCareer.m_salary + m_raises;
        }

        public void payTaxes()
        {
            if (m_pCareer != null)
            {
                transactCash(-m_pCareer.m_taxes);
            }
        }

        public int getTaxes()
        {
            if (m_pCareer != null)
            {
                return m_pCareer.m_taxes;
            }
            return 0;
        }

        /// <summary>
        /// Adds 10000 unless that would pass the career's maximum salary; a maximum of -1 means no
        /// cap. For example, with base 50000, raises 20000 and max 80000, the next total of 80000
        /// is allowed, but the one after that, 90000, is refused.
        /// </summary>
        public void payRaise()
        {
            if (m_pCareer != null)
            {
                int nextSalary = m_pCareer.m_salary + m_raises + 10000;
                if (m_pCareer.m_maxSalary == -1 || nextSalary <= m_pCareer.m_maxSalary)
                {
                    m_raises += 10000;
                }
            }
        }

        /// <summary>
        /// For a human player buying the mansion, getJob() is dereferenced, so a career must be
        /// set; a mansion bought as athlete or doctor unlocks an achievement. The price is paid
        /// through transactCash, which can add loans.
        /// </summary>
        public void buyHouse(HouseCard pHouseCard)
        {
            m_pHouse = pHouseCard;

            if (!isAI() && pHouseCard.m_id == (int)HouseCard.House.kMansion && getJob().m_id == (int)CareerCard.Career.kAthlete)
            {
                XBLAService.Instance.UnlockAchievement(XBLAService.AchievementId.MVP);
            }
            if (!isAI() && (pHouseCard.m_id == (int)HouseCard.House.kMansion) && getJob().m_id == (int)CareerCard.Career.kDoctor)
            {
                XBLAService.Instance.UnlockAchievement(XBLAService.AchievementId.TopOfTheWorld);
            }

            transactCash(-m_pHouse.m_price);
        }

        public HouseCard getHouse()
        {
            return m_pHouse;
        }

        /// <summary>
        /// Adds the house's sale price to cash and removes the house; with no house, nothing
        /// happens.
        /// </summary>
        public void sellHouse()
        {
            if (m_pHouse != null)
            {
                transactCash(m_pHouse.m_salePrice);
                m_pHouse = null;
            }
        }

        /// <summary>
        /// Applies the change, then takes 20000 loans one at a time until cash is not negative. For
        /// example, cash 5000 with amount -48000 gives -43000, and three loans bring it to 17000.
        /// </summary>
        public void transactCash(int amount)
        {
            m_cash += amount;
            while (m_cash < 0)
            {
                borrow(1);
            }
        }

        public void spawnInitialPegs()
        {
            m_InitialPegsSpawned = true;

            for (int i = 0; i < kNumPeople; i++)
            {
                if (m_people[i] == -1)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the new person's sex in the next free slot, so m_currHole must stay below
        /// kNumPeople. The peg's world position for the firework is built from the car's peg
        /// position plus an offset, rotated by the car's Y rotation, and then moved to the car's
        /// draw position.
        /// </summary>
        public void addPerson(bool maleNotfemale, string pEmitterName)
        {
            m_people[m_currHole] = maleNotfemale ? kMale : kFemale;

            Vector3 carPos = m_pCar.GetDrawPos();

            // The offset is added before the rotation, so it turns with the car.
            Vector3 offset = new Vector3(-15, 60, -35);
            Matrix rot = Matrix.CreateRotationY(m_pCar.GetRotation());
            Vector3 pegPos = m_pCar.SpawnPeg(m_currHole) + offset;
            pegPos = Vector3.Transform(pegPos, rot);
            pegPos += carPos;

            Board.Instance.AddFireworkEmitter(pegPos);

            m_currHole++;
        }

        /// <summary>
        /// The spouse is the opposite sex of the player: for a male player in slot 0, this passes
        /// false and adds a female.
        /// </summary>
        public void addSpouse()
        {
            addPerson(m_people[0] != kMale, "marriedEmitterSpec");
        }

        public void addChild(int sex)
        {
            addPerson(sex == kMale, sex == kMale ? "babyBoyEmitterSpec" : "babyGirlEmitterSpec");
            m_twins = false;
        }

        /// <summary>
        /// Adds two children of the same sex; m_twins is set only after both, because each addChild
        /// call clears it.
        /// </summary>
        public void addTwins(int sex)
        {
            addChild(sex);
            addChild(sex);
            m_twins = true;
        }

        /// <summary>
        /// Returns the player's own array, so changes a caller makes show up in this player's
        /// state.
        /// </summary>
        public int[] getCarOccupants()
        {
            return m_people;
        }

        /// <summary>
        /// Checks the most recently filled slot; right after init, that slot is 0, the player.
        /// </summary>
        public bool hadBoyNotGirl()
        {
            int currHole = m_currHole - 1;
            if (m_people[currHole] != kMale)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// kNormal is ignored, so this method cannot set the portrait back to normal.
        /// </summary>
        public void setPortrait(int portType)
        {
            if (portType != kNormal)
            {
                m_currPortrait = portType;
            }
        }

        public void addShareTheWealth(ShareTheWealthCard pCard)
        {
            if (pCard != null)
            {
                m_pShareTheWealthCards.Add(pCard);
            }
        }

        /// <summary>
        /// Matches the exact card id; asking for kSpin2WinAny also matches a kSpin2Win2 or
        /// kSpin2Win4 card.
        /// </summary>
        public bool hasSTWCard(int type)
        {
            for (int i = 0; i < m_pShareTheWealthCards.Count; i++)
            {
                ShareTheWealthCard pCard = m_pShareTheWealthCards[i];
                if (pCard.m_id == type || (type == (int)ShareTheWealthCard.ShareTheWealth.kSpin2WinAny &&
                                           (pCard.m_id == (int)ShareTheWealthCard.ShareTheWealth.kSpin2Win2 ||
                                            pCard.m_id == (int)ShareTheWealthCard.ShareTheWealth.kSpin2Win4)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes only the first card with exactly this id; if none matches, the list is
        /// unchanged.
        /// </summary>
        public void useSTWCard(int type)
        {
            for (int i = 0; i < m_pShareTheWealthCards.Count; i++)
            {
                ShareTheWealthCard pCard = m_pShareTheWealthCards[i];
                if (pCard.m_id == type)
                {
                    m_pShareTheWealthCards.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Builds a new list of the player's Spin-to-Win cards, so the player's own list is not
        /// changed.
        /// </summary>
        public List<Card> getSpin2WinCards()
        {
            //for displaying, we don't use SpinToWinCards because we're not
            //pulling the cards from our deck.
            List<Card> twoWins = new List<Card>();
            for (int i = 0; i < m_pShareTheWealthCards.Count; i++)
            {
                ShareTheWealthCard pCard = m_pShareTheWealthCards[i];
                if (pCard.m_id == (int)ShareTheWealthCard.ShareTheWealth.kSpin2Win2 || pCard.m_id == (int)ShareTheWealthCard.ShareTheWealth.kSpin2Win4)
                {
                    twoWins.Add(pCard);
                }
            }
            return twoWins;
        }

        /// <summary>
        /// Copies the first numChoices entries, so numChoices must be no larger than 4 or the
        /// length of pChoices.
        /// </summary>
        public void setSpin2Win(int[] pChoices, int numChoices, int amount)
        {
            m_numSpin2WinChoices = numChoices;
            for (int i = 0; i < numChoices; i++)
            {
                m_spin2WinNums[i] = pChoices[i];
            }
            m_spin2WinWager = amount;
        }

        /// <summary>
        /// AI check: returns false when the player already has an investment, is retired or has
        /// less cash than ModeGame.kInvestmentCost; otherwise the roll is compared with
        /// kAIInvestmentChance.
        /// </summary>
        public bool willBuyInvestment()
        {
            if (hasInvestment())
            {
                return false;
            }
            if (m_isRetired)
            {
                return false;
            }
            if (m_cash < ModeGame.kInvestmentCost)
            {
                return false;
            }
            int rand = LifeEngine.Instance.rand()%100;
            rand = 5; //so things work nicely for E3.
            if (rand < kAIInvestmentChance)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the index and puts the car on that board space, so spaceIdx must be a valid index
        /// into the board's spaces.
        /// </summary>
        public void setBoardSpaceIdx(int spaceIdx)
        {
            m_boardSpace = spaceIdx;
            getCar().Place(Board.Instance.getBoardSpaces()[spaceIdx]);
        }


        public void setCharacter(Character character)
        {
            m_character = character;
        }


        public void setColor(int color)
        {
            m_color = color;
        }

        /// <summary>
        /// Sets the localized name and the sex in slot 0 for the four characters; any other value
        /// leaves both unchanged.
        /// </summary>
        public void setNameAndSex(Character character)
        {
            switch (character)
            {
                case Character.kBob:
                    m_pName = Localization.Instance.GetString("S_PLYR_BOB");
                    m_people[0] = kMale;
                    break;
                case Character.kRachel:
                    m_pName = Localization.Instance.GetString("S_PLYR_RACHEL");
                    m_people[0] = kFemale;
                    break;
                case Character.kJohn:
                    m_pName = Localization.Instance.GetString("S_PLYR_JOHN");
                    m_people[0] = kMale;
                    break;
                case Character.kMary:
                    m_pName = Localization.Instance.GetString("S_PLYR_MARY");
                    m_people[0] = kFemale;
                    break;
            }
        }

        public void setPassNPlayId(int id)
        {
            m_passNPlayId = id;
        }

        public int getPassNPlayId()
        {
            return m_passNPlayId;
        }

        /// <summary>
        /// The output is the color's player label, then ":" if addColon is set, then " " if
        /// trailingSpace is set; for example, both flags give the label followed by ": ". A color
        /// outside the four cases gives an empty label.
        /// </summary>
        public static void makePassNPlayName(out string strings, int color, bool trailingSpace, bool startString,
            bool addColon)
        {
            Localization loc = Localization.Instance;
            string baseString = "";
            strings = "";

            //localized string, so color selection can come first.
            switch ((Car.Color) color)
            {
                case Car.Color.RED:
                    baseString = loc.GetString("S_RED_PLAYER");
                    break;
                case Car.Color.YELLOW:
                    baseString = loc.GetString("S_YELLOW_PLAYER");
                    break;
                case Car.Color.GREEN:
                    baseString = loc.GetString("S_GREEN_PLAYER");
                    break;
                case Car.Color.BLUE:
                    baseString = loc.GetString("S_BLUE_PLAYER");
                    break;
            }

            if (startString)
            {
                strings = baseString;
            }
            else
            {
                strings = strings + baseString;
            }

            if (addColon)
            {
                strings = strings + ":";
            }

            if (trailingSpace)
            {
                strings = strings + " ";
            }
        }

        /// <summary>
        /// Creates the queue again if it is null, and records the event as the last one added.
        /// </summary>
        public void addEvent(Event pEvent)
        {
            if (m_pEventQueue != null)
            {
                m_pEventQueue.Enqueue(pEvent);
                m_pLastEvent = pEvent;
            }
            else
            {
                m_pEventQueue = new Queue<Event>();
                m_pEventQueue.Enqueue(pEvent);
                m_pLastEvent = pEvent;
            }
        }

        /// <summary>
        /// Sets the loan count to 5 rather than adding to it, which means 100000 borrowed and
        /// 125000 owed; cash is not changed here.
        /// </summary>
        public void goToCollege()
        {
            m_numLoans = 5;
        }

        public bool hadTwins()
        {
            return m_twins;
        }

        /// <summary>
        /// Queue.Dequeue throws on an empty queue, so callers check eventPending first.
        /// </summary>
        public Event getNextEvent()
        {
            return m_pEventQueue.Dequeue();
        }

        public bool eventPending()
        {
            return m_pEventQueue.Count != 0;
        }

        public Character getCharacter()
        {
            return m_character;
        }


        /// <summary>
        /// Cash plus the house's sale price, or its purchase price when the sale price is -1; loans
        /// are not subtracted. For example, cash 30000 and a sale price of 120000 give 150000.
        /// </summary>
        public int calcNetWorth()
        {
            int netWorth = m_cash;
            if (m_pHouse != null)
            {
                if (m_pHouse.m_salePrice != -1)
                {
                    netWorth += m_pHouse.m_salePrice;
                }
                else
                {
                    netWorth += m_pHouse.m_price;
                }
            }
            return netWorth;
        }

        public void setRank(int rank)
        {
            m_rank = rank;
        }

        /// <summary>
        /// Rolls 0 to 99. Bob, or any holder of a Spin-to-Win card, bets 5000 on rolls below 75,
        /// 10000 below 90, and otherwise 15000 plus 5000 times a second roll mod 7 (15000 to
        /// 45000). Others bet 0 below 50, then the same 5000, 10000 and high tiers. The bet then
        /// drops in 5000 steps until it is no more than cash; for example, 35000 with 22000 cash
        /// becomes 20000.
        /// </summary>
        public int calcSpin2WinBet()
        {
            int money = 0;

            int rand = LifeEngine.Instance.rand()%100;

            if (m_character == Character.kBob || hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kSpin2WinAny))
            {
                if (rand < 75)
                {
                    money = 5000;
                }
                else if (rand < 90)
                {
                    money = 10000;
                }
                else
                {
                    money = 15000 + (5000*(LifeEngine.Instance.rand()%7));
                }
            }
            else //for anyone else, lower the bet.
            {
                if (rand < 50)
                {
                    money = 0;
                }
                else if (rand < 75)
                {
                    money = 5000;
                }
                else if (rand < 90)
                {
                    money = 10000;
                }
                else
                {
                    money = 15000 + (5000*(LifeEngine.Instance.rand()%7));
                }
            }

            //never bet more than you have.
            for (int cash = getCash(); money > cash; money -= 5000)
            {
            }

            return money;
        }

        public int getCash()
        {
            return m_cash;
        }

        /// <summary>
        /// Takes the most recently added card and decrements the count; an empty list would give
        /// index -1, so at least one card is needed.
        /// </summary>
        public LifeCard takeLifeCard()
        {
            if (m_pLifeCardList == null)
            {
                return null;
            }

            LifeCard pCard = m_pLifeCardList[m_pLifeCardList.Count - 1];
            m_pLifeCardList.RemoveAt(m_pLifeCardList.Count - 1);
            m_numLifeCards--;
            return pCard;
        }

        /// <summary>
        /// Counts filled slots from slot 2 up to the first empty one, since slots 0 and 1 are the
        /// player and spouse; for example, slots 0, 1, 0, 1, -1 give 2 children.
        /// </summary>
        public int getNumChildren()
        {
            int numChildren = 0;
            for (int i = 2; i < kNumPeople; i++)
            {
                if (m_people[i] == -1)
                {
                    break;
                }
                numChildren++;
            }
            return numChildren;
        }

        /// <summary>
        /// True once the board space index is above 12; an unplaced car (-1) gives false.
        /// </summary>
        internal bool IsTapOrSpinMessage()
        {
            return getBoardSpaceIdx() > 12;
        }
    }
}
