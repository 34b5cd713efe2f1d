/*
 * Fills a career card pile with the six career cards whose ids run from 6 to 11.
 */
namespace GameOfLife.Life
{
	public class CollegeCareerCardPile : CardPile
	{
		public override void init()
		{
			this.m_numCards = 6;
			for (int i = 6; i <= 11; i++)
			{
				this.m_pCards.Add(CareerCard.create(i));
			}
		}

		public override Card create(int id)
		{
			return CareerCard.create(id);
		}
	}
}
