/*
 * Dialog for entering a car. The window's data context is the car being edited, and each add
 * button hands that car to the derby's RegisterCar.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DerbyDay
{
    /// <summary>
    /// Interaction logic for RegisterCar.xaml
    /// </summary>
    public partial class RegisterCar : Window
    {
        private Library.Derby mDerby;

        public RegisterCar(Library.Derby derby)
        {
            InitializeComponent();
            mDerby = derby;
            // The den list is filled from every value of the den enum, and the car number display
            // is bound to the derby.
            cboDen.ItemsSource = Enum.GetValues(typeof(Library.ScoutDen));
            carNumber.DataContext = derby;
            txtName.Focus();

            // They should always have a DC at this point, but just in case
            if( this.DataContext == null )
            {
                // Fallback so the add buttons always have a car to register.
                this.DataContext = new Library.Car();
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            mDerby.RegisterCar(this.DataContext as Library.Car);
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnAddAndNew_Click(object sender, RoutedEventArgs e)
        {
            // Focus moves to the button before the car is registered, and a new car then replaces
            // the data context so the form starts empty for the next entry.
            btnAddAndNew.Focus();
            mDerby.RegisterCar(this.DataContext as Library.Car);
            this.DataContext = new Library.Car();
            txtName.Focus();
        }

        /// <summary>
        /// Selects the whole entry on focus so typing replaces it.
        /// </summary>
        private void txtWeight_GotFocus( object sender, RoutedEventArgs e )
        {
            (sender as TextBox).SelectAll();
        }
    }
}
