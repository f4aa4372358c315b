/*
 * Builds the window's controls, then calls Derby.Load with a fixed XML file path on the local
 * disk.
 */
using System.Windows;
using System.Windows.Controls;
using DerbyDay.Library;

namespace DerbyDay
{
	/// <summary>
	/// Interaction logic for TestWindow.xaml
	/// </summary>
	public partial class TestWindow : Window
	{
		public TestWindow()
		{
			InitializeComponent();
			Derby.Load(@"C:\Users\testuser\Desktop\SetRaceResultsTesting.xml");
		}
	}
}
