/*
 * Fills the pile with house cards for ids 6 through 11, and builds any further card by id through
 * HouseCard.create.
 */
namespace GameOfLife.Life
{
    public class BetterHouseCardPile : CardPile
    {
        public override void init()
        {
            m_numCards = 6;
            for (int i = 6; i <= 11; i++)
            {
                m_pCards.Add(HouseCard.create(i));
            }
        }

        public override Card create(int id)
        {
            return HouseCard.create(id);
        }
    }
}
