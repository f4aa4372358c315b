/*
 * The window state is kept in the settings as its enum name, e.g. "Maximized", and is converted in
 * each direction; the other four values pass through unchanged.
 */
using System;
using System.Windows;

namespace DerbyDay
{
    /// <summary>
    /// The main window's place, size and state, read from the user settings when made and written
    /// back by Save.
    /// </summary>
    public class UserPreferences
    {
        public UserPreferences()
        {
            Properties.Settings settings = Properties.Settings.Default;
            WindowTop = settings.WindowTop;
            WindowLeft = settings.WindowLeft;
            WindowHeight = settings.WindowHeight;
            WindowWidth = settings.WindowWidth;
            // Enum.Parse throws if the stored name is not a WindowState member.
            WindowState = (WindowState)Enum.Parse(typeof(WindowState), settings.WindowState);
        }

        public double WindowTop { get; set; }

        public double WindowLeft { get; set; }

        public double WindowHeight { get; set; }

        public double WindowWidth { get; set; }

        public WindowState WindowState { get; set; }

        public void Save()
        {
            Properties.Settings settings = Properties.Settings.Default;
            settings.WindowTop = WindowTop;
            settings.WindowLeft = WindowLeft;
            settings.WindowHeight = WindowHeight;
            settings.WindowWidth = WindowWidth;
            settings.WindowState = WindowState.ToString();
            // Persists every user setting in Settings.Default, including any other unsaved
            // changes, not only these five.
            settings.Save();
        }
    }
}
