/*
 * Fills a card pile with six career cards, ids 0 through 5, and builds single career cards by id
 * on request.
 */
namespace GameOfLife.Life
{
    public class CareerCardPile : CardPile
    {
        public override void init()
        {
            // CAREER CARD
            m_numCards = 6;
            for (int i = 0; i < 6; i++)
            {
                m_pCards.Add(CareerCard.create(i));
            }
        }

        public override Card create(int id)
        {
            return CareerCard.create(id);
        }
    }
}
