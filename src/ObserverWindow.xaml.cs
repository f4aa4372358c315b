/*
 * Shows a live, read-only view of the main window's derby: the current race, the races of the
 * current heat, the standings and finally the top three. A DerbyObserver wraps the derby and
 * raises RefreshRequired. Race and heat-complete results stay on screen for five seconds before
 * the display advances, while a heat start updates at once. Lane columns are built once, from the
 * track's lane count, when the window opens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DerbyDay.Library;
using DerbyDay.Library.Converters;
using Timer = System.Timers.Timer; // so that there's no ambiguity

namespace DerbyDay
{
    public partial class ObserverWindow : Window
	{
		private DerbyObserver observer;

		public ObserverWindow()
		{
			InitializeComponent();

            // Assumes the main window is a Window1. The observer is disposed when this window
            // closes.
            observer = new DerbyObserver((Application.Current.MainWindow as Window1).Derby);
			observer.RefreshRequired += observer_RefreshRequired;
			Closed += (s, e) => observer.Dispose();

            txtPackNumberIntro.Text = observer.Derby.PackNumber.ToString();

			//create lane columns
			GridView gv = lstHeatRaces.View as GridView;
			for (int index = 0; index < observer.Derby.Track.LaneCount; index++)
			{
				GridViewColumn column = new GridViewColumn();
				column.Header = String.Format("Lane {0}", index + 1);
				// The binding has no path, so each row's item goes to the converter with the
				// zero-based lane index as its parameter.
				Binding b = new Binding();
				b.Converter = new LaneCarObserverConverter();
				b.ConverterParameter = index;
				column.DisplayMemberBinding = b;
				gv.Columns.Add(column);
			}

			updateRace();
		}

		void observer_RefreshRequired(object sender, DerbyObserverRefreshRequiredEventArgs e)
		{
			switch (e.RefershType)
			{
				case DerbyObserverRefreshType.Race:
					beginRaceSaveDelay();
					break;
				case DerbyObserverRefreshType.HeatStart:
					updateRace();
					lstStandings.ItemsSource = observer.Standings;
					break;
				case DerbyObserverRefreshType.HeatComplete:
					beginRaceSaveDelay();
					break;
				case DerbyObserverRefreshType.Winner:
					{
						vbWelcome.Visibility = Visibility.Hidden;

						// Each place is guarded, so with fewer than three cars the remaining place
						// texts are left unchanged.
						if (observer.Standings.Count > 0)
							txtFirstPlace.Text = observer.Standings[0].Name;
						if (observer.Standings.Count > 1)
							txtSecondPlace.Text = observer.Standings[1].Name;
						if (observer.Standings.Count > 2)
							txtThirdPlace.Text = observer.Standings[2].Name;
						txtPackNumber.Text = observer.Derby.PackNumber.ToString();

						pnlRace.Visibility = Visibility.Hidden;
						pnlPlaceHolder.Visibility = Visibility.Visible;
						pnlWinner.Visibility = Visibility.Visible;
						break;
					}
			}
		}

		private void beginRaceSaveDelay()
		{
			// This is a one-shot delay, because timer_Elapsed stops and disposes the timer on its
			// first tick. Each call makes its own timer, so two quick refreshes each trigger an
			// update.
			Timer t = new Timer(5000);
			t.Elapsed += timer_Elapsed;
			t.Start();
			txtOfficialResults.Visibility = Visibility.Visible;
		}

		private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			Timer t = sender as Timer;
			t.Elapsed -= timer_Elapsed;
			t.Stop();
			t.Dispose();
			// System.Timers.Timer raises Elapsed on a thread-pool thread, so the UI update is
			// marshalled to the window's dispatcher.
			Dispatcher.Invoke(new Action(updateRace));
		}

		private void updateRace()
		{
			// With no current race, the race panel gives way to the placeholder.
			if (observer.CurrentRace != null)
			{
				txtOfficialResults.Visibility = Visibility.Hidden;
				pnlRace.Visibility = Visibility.Visible;
				pnlPlaceHolder.Visibility = Visibility.Collapsed;
				txtRaceHeader.Text = String.Format("Heat {0} -> Race {1} of {2}", observer.CurrentHeat.Number, observer.CurrentRace.Number, observer.CurrentHeat.Races.Count);
				txtHeatNum.Text = observer.CurrentHeat.Number.ToString();
				lbCurrentRace.ItemsSource = observer.CurrentRace.Lanes;
				lstHeatRaces.ItemsSource = observer.HeatRaces;
				lstHeatRaces.SelectedItem = observer.CurrentRace;
				return;
			}
			pnlRace.Visibility = Visibility.Collapsed;
			pnlPlaceHolder.Visibility = Visibility.Visible;
		}
	}
}
