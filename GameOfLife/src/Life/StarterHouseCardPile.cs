/*
 * Card pile that starts with the six house cards for ids 0 through 5 and builds a house card for
 * any requested id.
 */
namespace GameOfLife.Life
{
    public class StarterHouseCardPile : CardPile
    {
        public override void init() 
        {
            m_numCards = 6;
            for (int i = 0; i <= 5; i++)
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
