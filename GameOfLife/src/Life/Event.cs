/*
 * Records one game event (who acted, the event kind, and an optional amount, blocked flag and
 * sub-type) so it can be saved, reloaded and shown as a localized line of text. Each constructor
 * fills only the fields its event kind needs. save and load write and read the same five integers
 * in a fixed order. toText finds the acting player among up to four players, starts the text with
 * that player's name, and then appends or substitutes localized strings chosen by the event type.
 */
using System;
using System.Text;

namespace GameOfLife.Life
{
    public class Event
    {
        public Event()
        {
        }

        /// <summary>
        /// Used for events that need only the acting player and the type; amount, blocked flag and
        /// sub-type stay 0.
        /// </summary>
        public Event(int player, int type)
        {
            m_player = player;
            m_type = type;
        }

        /// <summary>
        /// The third value becomes the baby kind or retirement choice, which the kHaveBaby and
        /// kRetired cases of toText read.
        /// </summary>
        public Event(int player, int type, int parm1)
        {
            m_player = player;
            m_type = type;
            m_babyTypeOrRetirementHome = parm1;
        }

        /// <summary>
        /// The third value is an amount of money and the fourth is a blocked flag; toText treats
        /// any nonzero value as blocked.
        /// </summary>
        public Event(int player, int type, int parm1, int parm2)
        {
            m_player = player;
            m_type = type;
            m_amount = parm1;
            m_blocked = parm2;
        }

        /// <summary>
        /// kLawsuit to kOpenDaycare are numbered 0 to 7 and are the values m_type holds. kBoy,
        /// kGirl and kTwins restart at 0, so they share the numbers 0, 1 and 2 with kLawsuit,
        /// kStealLifeToken and kUseSTW.
        /// </summary>
        public enum EventType
        {
            kLawsuit,
            kStealLifeToken,
            kUseSTW,
            kSTWUsedOnYou,
            kGetMarried,
            kHaveBaby,
            kRetired,
            kOpenDaycare,

            kBoy = 0,
            kGirl,
            kTwins
        };

        /// <summary>
        /// Builds the text into the out parameter. m_player is compared with getPassNPlayId of the
        /// first four array entries, not with the array index; if no entry matches, index 0 is
        /// used.
        /// </summary>
        public void toText(out string text, Player[] ppPlayers, Hud pHud)
        {
            int player = 0;
            for (int i = 0; i < 4; i++)
            {
                if ((ppPlayers[i] != null) && (ppPlayers[i].getPassNPlayId() == m_player))
                {
                    player = i;
                    break;
                }
            }

            // The text starts as the player's name. Most cases then append to it, while kUseSTW
            // and kOpenDaycare put it into a localized template instead.
            Player.makePassNPlayName(out text, ppPlayers[player].getCarColor(), true, true, false);

            switch ((EventType)m_type)
            {
                case EventType.kLawsuit:
                    {
                        if (m_blocked != 0 /*true*/)
                            text += Localization.Instance.GetString("S_SUED_YOU") + " " + Localization.Instance.GetString("S_BLKD");
                        else
                            text += Localization.Instance.GetString("S_SUED_YOU");
                        break;
                    }
                case EventType.kStealLifeToken:
                    {
                        text += Localization.Instance.GetString("S_STOLE_TOKEN");
                        break;
                    }
                case EventType.kSTWUsedOnYou:
                    {
                        text += Localization.Instance.GetString("S_USED_STW");
                        text += " ";
                        if (m_blocked != 0)
                        {
                            text += Localization.Instance.GetString("S_BLKD");
                        }
                        else
                        {
                            // Japanese puts the formatted amount before the had-to-pay phrase;
                            // other cultures put it after, with spaces between.
                            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
                            {
                                string buffer;          //only for japanese
				                Hud.drawMoney(m_amount, out buffer, 32);
				                text += buffer;
                                text += " ";
                                text += Localization.Instance.GetString("S_HAD2PAY");
                            }
                            else
                            {
                                text += Localization.Instance.GetString("S_HAD2PAY");
                                text += " ";
                                string buffer;
                                Hud.drawMoney(m_amount, out buffer, 32);
                                text += buffer;
                            }
                        }
                        break;
                    }
                case EventType.kUseSTW:
                    {
                        string tempstr;
                        // The name replaces the literal \0 marker in the template and the
                        // formatted amount replaces \1, so the template, not concatenation,
                        // decides the word order.
                        if(m_blocked != 0)
                        {
				            tempstr = Localization.Instance.GetString("S_YOU_USED_BLK");
                            tempstr = tempstr.Replace("\\0", text);
                        }
                        else
                        {
                            string m_amounttmp;		
                            Hud.drawMoney(m_amount, out m_amounttmp, 32);
                            tempstr = Localization.Instance.GetString("S_YOU_USED");
                            tempstr = tempstr.Replace("\\0", text);
                            tempstr = tempstr.Replace("\\1", m_amounttmp);
                        }

                        // Unlike the other cases, the whole text is replaced by the filled
                        // template.
                        text = tempstr;
                        break;
                    }
                case EventType.kGetMarried:
                    {
                        text += Localization.Instance.GetString("S_GTMRRY_M");
                        break;
                    }
                case EventType.kHaveBaby:
                    {
                        // These cases compare against 0, 1 and 2, the same numbers as kBoy, kGirl
                        // and kTwins; any other value adds nothing after the name.
                        switch ((EventType)m_babyTypeOrRetirementHome)
                        {
                            case EventType.kLawsuit:
                                text += Localization.Instance.GetString("S_HADBOY");
                                break;
                            case EventType.kStealLifeToken:
                                text += Localization.Instance.GetString("S_HADGRL");
                                break;
                            case EventType.kUseSTW:
                                text += Localization.Instance.GetString("S_HADTWN");
                                break;
                        }
                        break;
                    }
                case EventType.kRetired:
                    {
                        string tempstr = "";
                        // 0 and 1 choose which localized word fills the \0 marker; any other value
                        // leaves tempstr empty, so only the name is shown.
                        switch (m_babyTypeOrRetirementHome)
                        {
                            case 0:
                                {
                                    tempstr = Localization.Instance.GetString("S_RETIRED_AT");
                                    tempstr = tempstr.Replace("\\0", Localization.Instance.GetString("S_MILLION"));
                                    break;
                                }
                            case 1:
                                {
                                    tempstr = Localization.Instance.GetString("S_RETIRED_AT");
                                    tempstr = tempstr.Replace("\\0", Localization.Instance.GetString("S_COUNT"));
                                    break;
                                }
                        }
                        text += tempstr;
                        break;
                    }
                case EventType.kOpenDaycare:
                    {
                        string tempstr = Localization.Instance.GetString("S_OPNDYCR");
                        // The name goes into the \0 marker; an amount of 0 adds no payment phrase.
                        text = tempstr.Replace("\\0", text);
                        if(m_amount != 0)
                        {
                            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
                            {
                                string buffer;          //only for japanese
                                Hud.drawMoney(m_amount, out buffer, 32);
                                text += buffer;
                                text += " ";
                                text += Localization.Instance.GetString("S_HAD2PAY");
                            }
                            else
                            {
                                // Same culture-dependent order as the kSTWUsedOnYou case, except
                                // that a leading space is added first here.
                                text += " ";
                                text += Localization.Instance.GetString("S_HAD2PAY");
                                text += " ";
                                string buffer;
                                Hud.drawMoney(m_amount, out buffer, 32);
                                text += buffer;
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes five Int32 values (20 bytes) in the order type, player, amount, blocked,
        /// sub-type; load must read them back in this same order.
        /// </summary>
        public void save(System.IO.BinaryWriter pWriter)
        {
            pWriter.Write(m_type);
            pWriter.Write(m_player);
            pWriter.Write(m_amount);
            pWriter.Write(m_blocked);
            pWriter.Write(m_babyTypeOrRetirementHome);
        }

        /// <summary>
        /// Reads the five values that save wrote, in the same order. If fewer than 20 bytes remain,
        /// BinaryReader throws EndOfStreamException.
        /// </summary>
        public void load(System.IO.BinaryReader pReader)
        {
            m_type = pReader.ReadInt32();
            m_player = pReader.ReadInt32();
            m_amount = pReader.ReadInt32();
            m_blocked = pReader.ReadInt32();
            m_babyTypeOrRetirementHome = pReader.ReadInt32();
        }

        private int m_type;
        private int m_player;
        private int m_amount;
        private int m_blocked;
        private int m_babyTypeOrRetirementHome;
    }
}
