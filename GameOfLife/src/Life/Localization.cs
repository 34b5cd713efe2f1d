/*
 * A single lazily created instance looks up display strings by key in the embedded localization
 * resources.
 */
using System.Text;
using System.Resources;
using System.Reflection;

namespace GameOfLife.Life
{
    public class Localization
    {
        static private Localization m_instance = null;

        private ResourceManager m_resManager;

        private Localization()
        {
            m_resManager = new ResourceManager("GameOfLife.Resources.localization", this.GetType().Assembly);
        }

        public static Localization Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new Localization();
                }
                return m_instance;
            }
        }

        public string GetString(string text)
        {
            string retval = m_resManager.GetString(text);

            // ResourceManager returns null for a missing key, so the key itself is shown;
            // GetString("MG_YES") with no entry returns "MG_YES".
            if (retval == null)
                return text;
            else
                return retval;
        }

    }
}
