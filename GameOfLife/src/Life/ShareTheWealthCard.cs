/*
 * Defines the share-the-wealth card and a factory that maps a card type number to its title and
 * text strings.
 */
using Microsoft.Xna.Framework;

namespace GameOfLife.Life
{
    public class ShareTheWealthCard : Card
    {
        /// <summary>
        /// Values run 0 to 5 in order, with kSpin2WinDontUseCard fixed at 500.
        /// </summary>
        public enum ShareTheWealth
        {
            kCollect,
            kPay,
            kExemption,
            kSpin2Win2,
            kSpin2Win4,
            kSpin2WinAny,
            kSpin2WinDontUseCard = 500
        }

        // Methods
        public ShareTheWealthCard(int type, string title, string text)
        {
            // The type number becomes the inherited card id.
            this.m_id = type;
            this.m_title = title;
            this.m_text = text;
        }

        public static ShareTheWealthCard create(int id)
        {
            // Each case passes its own enum value as the id, so create(n).m_id equals n.
            // kSpin2WinAny (5) and any unlisted number return null.
            switch ((ShareTheWealth)id)
            {
                case ShareTheWealth.kExemption:
                    return new ShareTheWealthCard(2, "S_EXMP", "S_EXMP_TEXT");
                case ShareTheWealth.kSpin2Win2:
                    // The two spin cards share one title and differ only in their text.
                    return new ShareTheWealthCard(3, "S_SPN2", "S_SPN22_TXT");
                case ShareTheWealth.kSpin2Win4:
                    return new ShareTheWealthCard(4, "S_SPN2", "S_SPN24_TXT");
                case ShareTheWealth.kPay:
                    return new ShareTheWealthCard(1, "S_SHR", "S_SHR_PAY");
                case ShareTheWealth.kCollect:
                    return new ShareTheWealthCard(0, "S_SHR", "S_SHR_COL");
                case ShareTheWealth.kSpin2WinDontUseCard:
                    return new ShareTheWealthCard(500, "S_SPN2", "S_STW_NOPLAYCARD");
                default:
                    return null;
            }
        }

        // Fields
        public string m_text;
        public string m_title;
    }
}
