/*
 * A Binding preset to the application's default settings as its source, in two-way mode, so XAML
 * can read and write a setting by path.
 */
using System.Windows.Data;

namespace DerbyDay
{
    public class SettingsBindingExtension : Binding
    {
        public SettingsBindingExtension()
        {
            Initialize();
        }

        public SettingsBindingExtension(string path)
            : base(path)
        {
            Initialize();
        }

        private void Initialize()
        {
            this.Source = Properties.Settings.Default;
            this.Mode = BindingMode.TwoWay;
        }
    }
}
