/*
 * A card that holds one integer denomination, set when it is built, plus an enum of five life-card
 * kinds with a trailing count member.
 */
namespace GameOfLife.Life
{
    public class LifeCard : Card
    {
        public enum Life
        {
            lc_tenthou,
            lc_twentythou,
            lc_thirtythou,
            lc_fortythou,
            lc_fiftythou,
            num_lifecardtypes
        };
        public int m_denom;

        public LifeCard(int val)
        {
            m_denom = val;
        }
    }
}
