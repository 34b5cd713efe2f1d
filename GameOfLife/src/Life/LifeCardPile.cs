/*
 * Holds a pile of LifeCard denominations. init fills it, and save and load store it as a count
 * followed by one denomination per card. create returns null for any id.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life
{
    public class LifeCardPile : CardPile
    {
        /// <summary>
        /// Adds 7 cards of 10000, 6 of 20000, 5 of 30000, 4 of 40000 and 3 of 50000, 25 in all,
        /// keeping m_numCards equal to the list size.
        /// </summary>
        public override void init()
        {
            m_pCards.Add(new LifeCard(10000));
            m_numCards = 1;
            for (int n = 0; n < 6; n++)
            {
                m_pCards.Add(new LifeCard(10000));
                m_numCards++;
            }

            for (int n = 0; n < 6; n++)
            {
                m_pCards.Add(new LifeCard(20000));
                m_numCards++;
            }

            for (int n = 0; n < 5; n++)
            {
                m_pCards.Add(new LifeCard(30000));
                m_numCards++;
            }

            for (int n = 0; n < 4; n++)
            {
                m_pCards.Add(new LifeCard(40000));
                m_numCards++;
            }

            for (int n = 0; n < 3; n++)
            {
                m_pCards.Add(new LifeCard(50000));
                m_numCards++;
            }
        }

        /// <summary>
        /// Writes m_numCards first, then the denomination of each listed card; a count of 0 writes
        /// only the 0 and empties the list.
        /// </summary>
        public override void save(System.IO.BinaryWriter pWriter)
        {
            pWriter.Write(m_numCards);

            if (m_numCards > 0)
            {
                {
                    for (int i = 0; i < m_pCards.Count; i++)
                    {
                        LifeCard l =  m_pCards[i] as LifeCard;
                        pWriter.Write(l.m_denom);
                    }
                }
            }
            else
            {
                m_pCards.Clear();
            }
        }

        /// <summary>
        /// Reads the count, then that many Int32 values, and adds a LifeCard for each to the
        /// existing list; a count of 0 or less empties the list.
        /// </summary>
        public override void load(System.IO.BinaryReader pReader)
        {
            m_numCards = pReader.ReadInt32();

            if (m_numCards > 0)
            {
                for (int i = 0; i < m_numCards; i++)
                {
                    int type = pReader.ReadInt32();
                    m_pCards.Add(new LifeCard(type));
                }
            }
            else
            {
                m_pCards.Clear();
            }
        }


        public override Card create(int id)
        {
            return null;
        }

    }
}
