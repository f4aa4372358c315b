using System.Windows;
using System.Windows.Controls;

namespace DerbyDay
{
    /// <summary>
    /// Interaction logic for ucDerbyHome.xaml
    /// </summary>
    public partial class ucDerbyHome : UserControl
    {
        /// <summary>
        /// Home screen holding the Register and Race buttons.
        /// </summary>
        public ucDerbyHome()
        {
            this.InitializeComponent();
        }
    }
}
