/*
 * Code-behind for a phone page whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;


namespace GameOfLife.Life.Templates
{
    public partial class StatusTemplates : PhoneApplicationPage
    {

        public StatusTemplates()
        {
            InitializeComponent();
        }
       
    }
}
