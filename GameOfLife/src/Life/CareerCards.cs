/*
 * Defines a card base with a numeric id, and a career card that holds a title, a salary, a second
 * salary figure, taxes and an image name. The static create method maps a career number to one
 * fixed card, so every card made for the same number carries the same values. Numbers outside the
 * listed careers give null.
 */
using Microsoft.Xna.Framework;

namespace GameOfLife.Life
{
    /// <summary>
    /// Base for the card kinds. m_id is the one field they share, and the subclass constructors
    /// that take values fill it.
    /// </summary>
    public class Card
    {
        // Fields
        public int m_id;
    }
    
    public class CareerCard : Card
    {
        /// <summary>
        /// The numeric values double as the ids passed to create and stored in m_id. kNumCareers is
        /// a count, not a career, and create returns null for it.
        /// </summary>
        public enum Career
        {
            kHairStylist,    // 0
            kEntertainer,    // 1
            kPoliceOfficer,    // 2
            kMechanic,    // 3
            kSales,    // 4
            kAthlete,    // 5
            kTeacher,    // 6
            kComputer,    // 7
            kAccountant,    // 8
            kVet,    // 9
            kLawyer,    // 10
            kDoctor,    // 11
            kNumCareers    // 12
        };

        // Fields
        public int m_maxSalary;
        public string m_pGuiImage;
        public string m_pTitle;
        public int m_salary;
        public int m_taxes;

        // Methods
        public CareerCard()
        {

        }
        /// <summary>
        /// Stores each argument in its field as given, with no range checks.
        /// </summary>
        public CareerCard(string pTitle, int salary, int maxSalary, int taxes, string pGuiImage, int id)
        {
            this.m_pTitle = pTitle;
            this.m_salary = salary;
            this.m_taxes = taxes;
            this.m_maxSalary = maxSalary;
            this.m_id = id;
            this.m_pGuiImage = pGuiImage;
        }

        /// <summary>
        /// Casts id straight to Career, so any int is accepted. 12 (kNumCareers), negatives and
        /// larger values fall to default and return null, so callers must handle null. Example:
        /// create(8) builds the accountant card with salary 70000, second figure 110000 and taxes
        /// 30000.
        /// </summary>
        public static CareerCard create(int id)
        {
            switch ((Career)id)
            {
                case Career.kHairStylist:
                    return new CareerCard("S_HAR", 30000, 60000, 10000, "jobHair", 0);
                case Career.kEntertainer:
                    // Entertainer, Athlete, Lawyer and Doctor pass -1 as maxSalary instead of a
                    // positive amount.
                    return new CareerCard("S_ENT", 50000, -1, 20000, "jobEntertain", 1);
                case Career.kPoliceOfficer:
                    return new CareerCard("S_POL", 40000, 70000, 15000, "jobPolice", 2);
                case Career.kMechanic:
                    return new CareerCard("S_MCH", 30000, 60000, 10000, "jobMechanic", 3);
                case Career.kSales:
                    return new CareerCard("S_SLS", 20000, 50000, 5000, "jobSales", 4);
                case Career.kAthlete:
                    return new CareerCard("S_ATH", 60000, -1, 25000, "jobAthlete", 5);
                case Career.kTeacher:
                    // From Teacher onward the image names begin with degree rather than job. In
                    // every case the id argument equals the enum value being matched.
                    return new CareerCard("S_TCH", 40000, 70000, 15000, "degreeTeacher", 6);
                case Career.kComputer:
                    return new CareerCard("S_CMP", 50000, 80000, 20000, "degreeComp", 7);
                case Career.kAccountant:
                    return new CareerCard("S_ACT", 70000, 110000, 30000, "degreeAccount", 8);
                case Career.kVet:
                    return new CareerCard("S_VET", 80000, 120000, 35000, "degreeVet", 9);
                case Career.kLawyer:
                    return new CareerCard("S_LAW", 90000, -1, 40000, "degreeLawyer", 10);
                case Career.kDoctor:
                    return new CareerCard("S_DCT", 100000, -1, 45000, "degreeDoctor", 11);
                default:
                    return null;
            }
        }
        public enum CareerType { 
            eCollegeCareer,
            eNormalCareer
        }
    }
}
