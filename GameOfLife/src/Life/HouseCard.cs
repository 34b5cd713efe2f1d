/*
 * Describes one house card (title key, buy price, sale price, image name and id) and builds each
 * of the twelve fixed houses from its numeric id.
 */
using Microsoft;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life
{
    public class HouseCard : Card
    {
        /// <summary>
        /// Each entry's numeric value is the id that create accepts and also the id stored on the
        /// card, from 0 for kMobile to 11 for kMansion.
        /// </summary>
        public enum House
        {
            kMobile,
            kCondo,
            kLogCabin,
            kRanch,
            kCape,
            kTudor,
            kDouble,
            kExec,
            kVictorian,
            kLuxMtn,
            kPenthouse,
            kMansion
        };

        public string m_pGuiImage;
        public string m_pTitle;
        public int m_price;
        public int m_salePrice;

        /// <summary>
        /// id is stored in the inherited m_id field; the strings are stored as given.
        /// </summary>
        public HouseCard(string pTitle, int price, int salePrice, string pGuiImage, int id)
        {
            m_pTitle = pTitle;
            m_price = price;
            m_salePrice = salePrice;

            m_id = id;
            m_pGuiImage = pGuiImage;
        }

        /// <summary>
        /// Maps an id to a fixed card. For example, create(2) gives the log cabin with price 120000
        /// and sale price 140000. Ids 0 to 5 have a sale price equal to or above the price, and ids
        /// 6 to 11 store -1 as the sale price. Any id outside 0 to 11 returns null, so callers must
        /// check for null.
        /// </summary>
        public static HouseCard create(int id)
        {
            switch ((House)id)
            {
                case House.kMobile:
                    return new HouseCard("S_MH", 80000, 80000, "houseMobile", 0);
                case House.kCondo:
                    return new HouseCard("S_CND", 100000, 105000, "houseCondo", 1);
                case House.kLogCabin:
                    return new HouseCard("S_LGCBN", 120000, 140000, "houseCabin", 2);
                case House.kRanch:
                    return new HouseCard("S_RNCH", 140000, 160000, "houseRanch", 3);
                case House.kCape:
                    return new HouseCard("S_CAP", 160000, 180000, "houseCape", 4);
                case House.kTudor:
                    return new HouseCard("S_TUD", 180000, 200000, "houseTudor", 5);
                case House.kDouble:
                    return new HouseCard("S_2W", 300000, -1, "housePlusDblWide", 6);
                case House.kExec:
                    return new HouseCard("S_EXCP", 400000, -1, "housePlusExecCape", 7);
                case House.kVictorian:
                    return new HouseCard("S_MV", 500000, -1, "housePlusModVic", 8);
                case House.kLuxMtn:
                    return new HouseCard("S_LUMTRT", 600000, -1, "housePlusLuxury", 9);
                case House.kPenthouse:
                    return new HouseCard("S_PENT", 700000, -1, "housePlusPenthouse", 10);
                case House.kMansion:
                    return new HouseCard("S_MANS", 800000, -1, "housePlusMansion", 11);
                default:
                    return null;
            }
        }
    }
}
