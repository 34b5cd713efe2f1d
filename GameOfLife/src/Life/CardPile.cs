/*
 * Holds a pile of cards that subclasses fill through init and create, and hands them out at random
 * using LifeEngine's rand. Drawing removes a card from the list and decrements m_numCards, and
 * putBack appends a card and increments it. save writes the list count followed by each card's id,
 * and load reads them back, rebuilding each card from its id through create.
 */
using System;
using System.Collections.Generic;
using Microsoft.Phone.Controls;
using System.Windows;
using Microsoft.Xna.Framework;


namespace GameOfLife.Life
{
    /// <summary>
    /// Deck of cards. m_numCards is kept apart from the list count and is changed by drawOne,
    /// drawThisCard, putBack and load.
    /// </summary>
    public abstract class CardPile
    {

        protected int m_numCards;
        protected List<Card> m_pCards;
        public abstract void init();//init, which all child classes must implement
        public abstract Card create(int id);

        public CardPile()
        {
            m_numCards = 0;
            m_pCards = new List<Card>();
        }
        ~CardPile()
        {
            m_pCards = null;
        }

        public Card drawOne()
        {
            if (m_numCards > 0)
            {
                // The index is taken modulo m_pCards.Count, so the list must hold cards whenever
                // m_numCards is positive.
                int randIndex = LifeEngine.Instance.rand() % m_pCards.Count;
                Card pCard = m_pCards[randIndex];
                m_pCards.RemoveAt(randIndex);

                m_numCards--;
                return pCard;
            }

            return null;
        }

        /// <summary>
        /// Picks two different random cards but removes neither and leaves m_numCards unchanged.
        /// The retry loop only ends when the list holds at least two cards.
        /// </summary>
        public void drawTwo(out Card ppFirst, out Card ppSecond)
        {
            int randIndex = LifeEngine.Instance.rand() % m_pCards.Count;
            int randIndex2 = LifeEngine.Instance.rand() % m_pCards.Count;

            while (randIndex2 == randIndex)
            {
                randIndex2 = LifeEngine.Instance.rand() % m_pCards.Count;
            }

            ppFirst = m_pCards[randIndex];
            ppSecond = m_pCards[randIndex2];

        }

        public Card drawThisCard(Card card)
        {
            // If no card with a matching m_id is in the pile, this new default Card is returned
            // and the pile is left unchanged.
            Card pCard = new Card();

            for (int ii = 0; ii < m_pCards.Count; ii++)
            {
                if (m_pCards[ii].m_id == card.m_id)
                {
                    pCard = m_pCards[ii];

                    m_pCards.RemoveAt(ii);
                    m_numCards--;
                    break;
                }
            }

            return pCard;
        }

        public void putBack(Card pCard)
        {
            m_pCards.Add(pCard);

            m_numCards++;
        }

        //save and load
        public virtual void save(System.IO.BinaryWriter pWriter)
        {
			pWriter.Write(m_pCards.Count);
            for (int ii = 0; ii < m_pCards.Count; ii++)
            {
                pWriter.Write(m_pCards[ii].m_id);
            }
        }

        public virtual void load(System.IO.BinaryReader pReader)
        {
            // Cards are appended to whatever the list already holds, so load expects an empty
            // pile. It sets m_numCards to exactly the count that save wrote.
            m_numCards = pReader.ReadInt32();

            for (int ii = 0; ii < m_numCards; ii++)
            {
                m_pCards.Add(create(pReader.ReadInt32()));
            }
        }

        public virtual bool empty()
        {
            return (m_numCards == 0);
        }

        public virtual int getNumCards()
        {
            if (m_pCards != null)
            {
                return m_pCards.Count;
            }

            return 0;
        }

        public virtual List<Card> getCards()
        {
            return m_pCards;
        }
    }
}
