/*
 * Debug shortcuts that change player state in a ModeGame by calling the players' own methods. Most
 * act on the entry at game.m_currPlayer, while CheatRetireAllPlayers walks the whole player array.
 * No method checks turn state or index bounds, so each one needs the game to have a valid current
 * player.
 */
namespace GameOfLife.Life
{
    public class CheatList
    {
        readonly ModeGame game;
        public CheatList(ModeGame _game)
        {
            game = _game;
        }

        public void CheatTakeNormalCareer()
        {
            game.m_pPlayers[game.m_currPlayer].takeJob(CareerCard.create(0), false); // 0 = normal
        }

        public void CheatTakeCollegeCareer()
        {
            game.m_pPlayers[game.m_currPlayer].takeJob(CareerCard.create(10), true); // 10 = student
        }

        public void CheatRetireMe()
        {
            // This gives the same job, house and board index that CheatRetireAllPlayers applies to
            // every player, but it makes no cash call.
            game.m_pPlayers[game.m_currPlayer].takeJob(CareerCard.create(0), false);
            game.m_pPlayers[game.m_currPlayer].buyHouse(HouseCard.create(6));
            game.m_pPlayers[game.m_currPlayer].setBoardSpaceIdx(151);
        }

        public void CheatRetireAllPlayers()
        {
            // Null slots are skipped, so the array can hold fewer live players than its length.
            for (int i = 0; i < game.m_pPlayers.Length; i++ )
                if (game.m_pPlayers[i] != null)
                {
                    game.m_pPlayers[i].takeJob(CareerCard.create(0), false);
                    game.m_pPlayers[i].buyHouse(HouseCard.create(6));
                    game.m_pPlayers[i].setBoardSpaceIdx(151); // 151 = finish
                    game.m_pPlayers[i].transactCash(12345);
                }
        }

        public void CheatINeedNewHouse()
        {
            game.m_pPlayers[game.m_currPlayer].buyHouse(HouseCard.create(6));
        }

        public void CheatRemovePlayerSTWCards()
        {
            game.m_pPlayers[game.m_currPlayer].getShareTheWealthCards().Clear();
        }

        public void CheatAddPlayerSTWCards()
        {
            // Each call adds its own new card object, so the player gains three separate cards
            // built from the same arguments.
            game.m_pPlayers[game.m_currPlayer].addShareTheWealth(new ShareTheWealthCard(2, "S_EXMP", "S_EXMP_TEXT"));
            game.m_pPlayers[game.m_currPlayer].addShareTheWealth(new ShareTheWealthCard(2, "S_EXMP", "S_EXMP_TEXT"));
            game.m_pPlayers[game.m_currPlayer].addShareTheWealth(new ShareTheWealthCard(2, "S_EXMP", "S_EXMP_TEXT"));
        }

        public void CheatMakeMeRich()
        {
            game.m_pPlayers[game.m_currPlayer].transactCash(1200000);
        }

        public void CheatGimmeMoreChildren()
        {
            game.m_pPlayers[game.m_currPlayer].addChild(0);
            game.m_pPlayers[game.m_currPlayer].addChild(1);
        }
    }
}
