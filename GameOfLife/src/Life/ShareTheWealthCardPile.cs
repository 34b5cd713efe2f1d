/*
 * Builds the share-the-wealth deck: init fills m_pCards with 21 cards made by
 * ShareTheWealthCard.create, and create rebuilds a single card from its id through the same
 * factory. Because of this, ids read back elsewhere can be turned into cards, unlike the life
 * pile, whose create returns null.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life
{
    public class ShareTheWealthCardPile : CardPile
    {
        


        /// <summary>
        /// The finalizer only drops this pile's reference to its card list.
        /// </summary>
        ~ShareTheWealthCardPile()
        {
            m_pCards = null;
        }

        /// <summary>
        /// init appends to m_pCards, so calling it on a pile that already holds cards adds 21 more,
        /// while m_numCards is still set to 21.
        /// </summary>
        public override void init()
        {
            // The count must match the cards added below: 1 + 4 × 5 = 21.
            m_numCards = 21;
            // This extra card makes id 2 appear five times; the other ids appear four times.
            m_pCards.Add(ShareTheWealthCard.create((int)ShareTheWealthCard.ShareTheWealth.kExemption));
            for (int n = 0; n < 4; n++)
            {
                m_pCards.Add(ShareTheWealthCard.create((int)ShareTheWealthCard.ShareTheWealth.kExemption));
            }

            for (int n = 0; n < 4; n++)
            {
                m_pCards.Add(ShareTheWealthCard.create((int)ShareTheWealthCard.ShareTheWealth.kSpin2Win2));
            }

            for (int n = 0; n < 4; n++)
            {
                m_pCards.Add(ShareTheWealthCard.create((int)ShareTheWealthCard.ShareTheWealth.kSpin2Win4));
            }

            for (int n = 0; n < 4; n++)
            {
                m_pCards.Add(ShareTheWealthCard.create((int)ShareTheWealthCard.ShareTheWealth.kPay));
            }


            for (int n = 0; n < 4; n++)
            {
                m_pCards.Add(ShareTheWealthCard.create((int)ShareTheWealthCard.ShareTheWealth.kCollect));
            }
      
        }

        /// <summary>
        /// The id goes straight to ShareTheWealthCard.create, so passing the same id values used in
        /// init produces the same kinds of card.
        /// </summary>
        public override Card create(int id)
        {
            return ShareTheWealthCard.create(id);
        }
    }
}
