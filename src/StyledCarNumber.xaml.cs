using System.Windows.Controls;

namespace DerbyDay
{
    /// <summary>
    /// Interaction logic for StyledCarNumber.xaml
    /// </summary>
    public partial class StyledCarNumber : UserControl
    {
        public StyledCarNumber()
        {
            InitializeComponent();
        }
    }
}
