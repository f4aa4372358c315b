/*
 * Runs one heat of the derby at a time: the control's DataContext is a Heat, whose races are
 * listed with one column per lane plus a Completed column. Selecting a race hands it to the
 * results editor, and if that race is unfinished, empty lanes are masked on the MicroWizard finish
 * gate. Results come either from the gate, arriving on a background thread and marshalled to the
 * UI thread into the editor, or from the user pressing Save. Save stores them in the Race, saves
 * the derby and moves to the next race. The previous and next heat buttons swap the DataContext,
 * which reruns the heat setup in ucRaceManager_DataContextChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using DerbyDay.Library;
using DerbyDay.Library.Converters;
using DerbyDay.MicroWiz;
using System.Windows.Threading;

namespace DerbyDay
{
    /// <summary>
    /// Interaction logic for ucRaceManager.xaml
    /// </summary>
    public partial class ucRaceManager : UserControl
    {
        Derby mDerby;
        MicroWizardGate mFinishGate;
        /// <summary>
        /// Bit for each lane number, so lane N uses entry N-1; only lane numbers 1 through 6 have
        /// an entry.
        /// </summary>
        private int[] mLookupLaneBit = new int[6] { 0x01, 0x02, 0x04, 0x08, 0x10, 0x20 };
        public ucRaceManager(Derby derby)
        {
            InitializeComponent();
            mDerby = derby;
            mFinishGate = (Application.Current.MainWindow as Window1).FinishGate;

            // bind clear results command
            CommandBinding clearRaceResultCmd = new CommandBinding(DerbyDayCommands.ClearRaceResult);
            clearRaceResultCmd.CanExecute += new CanExecuteRoutedEventHandler(clearRaceResultCmd_CanExecute);
            clearRaceResultCmd.Executed += new ExecutedRoutedEventHandler(clearRaceResultCmd_Executed);
            this.CommandBindings.Add(clearRaceResultCmd);

            // One column per lane of the track
            GridView gvLanes = lstRaces.View as GridView;
            // The zero-based lane index is passed as the converter parameter so each column's
            // converter can pick that lane out of the row's Race.
            for (int laneIndex = 0; laneIndex < mDerby.Track.LaneCount; laneIndex++)
            {
                GridViewColumn laneColumn = new GridViewColumn();
                laneColumn.Header = string.Format("Lane {0}", laneIndex + 1);
                laneColumn.Width = 100;
                Binding laneBinding = new Binding();
                laneBinding.Converter = new LaneCarObserverConverter();
                laneBinding.ConverterParameter = laneIndex;
                laneColumn.DisplayMemberBinding = laneBinding;
                gvLanes.Columns.Add(laneColumn);
            }
            GridViewColumn completedColumn = new GridViewColumn();
            completedColumn.Header = "Completed";
            completedColumn.DisplayMemberBinding = new Binding("IsComplete");
            gvLanes.Columns.Add(completedColumn);

            // The heat setup runs on every DataContext change, including the one made by the
            // previous and next heat buttons.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(ucRaceManager_DataContextChanged);
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the serial port thread waits until the UI thread
        /// has filled in the editor.
        /// </summary>
        internal void FinishGateResultsReceived(List<LaneResult> gateResults)
        {
            //
            // When this is invoked it occurs on the serial port background thread.  Delegate the processing of this so it
            // occurs on the UI thread.
            //
            lstRaces.Dispatcher.Invoke(new setFinishGateResultsDelegate(SetFinishGateResults), gateResults);
        }
        private delegate void setFinishGateResultsDelegate(List<LaneResult> results);
        /// <summary>
        /// Fill in results given by the gate. Gate doesn't support pending results placement so trust the layout of what is received.
        /// </summary>
        /// <param name="gateResults"></param>
        private void SetFinishGateResults(List<LaneResult> gateResults)
        {
            // The results only go into the editor here; they reach the Race when btnSave_Click
            // reads them back with GetResults.
            ucRaceResults.EnterResults(gateResults);
        }

        private void clearRaceResultCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Race aRace = lstRaces.SelectedItem as Race;
            if (null != aRace)
            {
                MessageBoxResult result = MessageBox.Show("Clear race results?"
                    , "Derby Day!", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                if (MessageBoxResult.OK == result)
                {
                    // Clear race.  Should raise NotifyProperty changed
                    aRace.ClearResults();
                }
            }
        }

        private void clearRaceResultCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Heat aHeat = this.DataContext as Heat;
            Race aRace = lstRaces.SelectedItem as Race;
            // Clearing is allowed only while the heat is still racing and the selected race
            // already has results.
            e.CanExecute = null != aHeat && !aHeat.IsRacingComplete && null != aRace && aRace.IsComplete;
        }

        void ucRaceManager_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Heat aHeat = this.DataContext as Heat;
            // Reset first so a DataContext that is not a Heat leaves the bar at zero.
            pbHeatCompletion.Value = 0;
            if (null != aHeat)
            {
                // Set here rather than bound in XAML: DataContextChanged runs before the children
                // see the new DataContext, and a race can only be selected once it is listed.
                lstRaces.ItemsSource = aHeat.Races;
                // Select the first race still to run, or the last race when all are done
                for (int raceIndex = 0; raceIndex < aHeat.Races.Count; raceIndex++)
                {
                    // For races with completion flags [true, false, false] this selects index 1;
                    // for three completed races the check below selects index 2; an empty list
                    // selects nothing.
                    if (!aHeat.Races[raceIndex].IsComplete)
                    {
                        lstRaces.SelectedItem = aHeat.Races[raceIndex];
                        break;
                    }
                    if (raceIndex + 1 == aHeat.Races.Count)
                        lstRaces.SelectedItem = aHeat.Races[raceIndex];
                }
                // Enables the heat buttons from the heat's position in mDerby.Heats, not from its
                // Number.
                btnNextHeat.IsEnabled = (mDerby.Heats.IndexOf(aHeat) < (mDerby.Heats.Count - 1));
                btnPrevHeat.IsEnabled = (mDerby.Heats.IndexOf(aHeat) > 0);
                pbHeatCompletion.Value = getHeatPercent(Heat);
            }
        }

        private double getHeatPercent(Heat heat)
        {
            if (null == heat || heat.Races.Count == 0)
                return 0;

            int completeCount = 0;
            foreach (Race aRace in heat.Races)
                if (aRace.IsComplete)
                    completeCount++;

            // The cast comes before the division, so 3 of 4 races complete gives 75.0 rather than
            // integer 0.
            return (double)completeCount / heat.Races.Count * 100;
        }
        
        private void lstRaces_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((null != lstRaces.SelectedItem) && (lstRaces.SelectedItem is Race))
            {
                Race theRace = lstRaces.SelectedItem as Race;
                if (null != theRace)
                {
                    ucRaceResults.DataContext = theRace;
                    // Finished races don't reprogram the gate, so browsing past results leaves the
                    // gate as it is.
                    if (!theRace.IsComplete)
                        maskFinishGate(theRace);
                }
            }
        }

        private void maskFinishGate(Race race)
        {
            if (DerbyDay.Properties.Settings.Default.MicroWizGateEnabled)
            {
                // Each lane without a participant adds its own bit: if lanes 2 and 4 are empty,
                // the mask is 0x02 + 0x08 = 0x0A.
                int nMask = 0;
                foreach (Lane aLane in race.Lanes)
                    if (null == aLane.Participant)
                        nMask += mLookupLaneBit[aLane.Number - 1];

                try
                {
                    mFinishGate.MaskLanes(nMask);
                }
                catch (Exception)
                {
                    MessageBox.Show(Application.Current.MainWindow, "Error communicating with finish line gate. Gate disabled."
                        , "Derby Day!", MessageBoxButton.OK, MessageBoxImage.Stop);
                    // Turning the setting off makes later calls to maskFinishGate and
                    // rstGateForRace skip the gate entirely.
                    DerbyDay.Properties.Settings.Default.MicroWizGateEnabled = false;
                }
            }
        }
        
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // An ArgumentException from reading or entering results shows the error and returns
            // before the derby is saved or the selection moves.
            try
            {
                Race cRace = (lstRaces.SelectedItem as Race);
                if (null != cRace)
                    cRace.EnterResults(ucRaceResults.GetResults());
            }
            catch (ArgumentException)
            {
                MessageBox.Show("Results are invalid.", "Results Error"
                    , MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }
            // The whole derby is saved after each race; moving to the next race then fires
            // lstRaces_SelectionChanged, which loads the editor and masks the gate.
            mDerby.Save();
            if (lstRaces.SelectedIndex < (lstRaces.Items.Count - 1))
            {
                int nextIndex = lstRaces.SelectedIndex + 1;
                lstRaces.SelectedItem = lstRaces.Items[nextIndex];
            }
            // Refresh makes the lane and Completed columns read the updated Race again.
            lstRaces.Items.Refresh();
            pbHeatCompletion.Value = getHeatPercent(Heat);
        }

        #region Convenience Properties
        /// <summary>
        /// Returns null whenever the DataContext is not a Heat.
        /// </summary>
        public Heat Heat
        {
            get
            {
                if( (null != this.DataContext) && (this.DataContext is Heat) )
                    return (this.DataContext as Heat);
                else
                    return null;
            }
        }
        #endregion
        private void btnPrevHeat_Click(object sender, RoutedEventArgs e)
        {
            // For heat 3, this picks Heats[1] as the previous heat, treating Number as the list
            // position plus one.
            this.DataContext = mDerby.Heats[Heat.Number - 2];
        }

        private void btnNextHeat_Click(object sender, RoutedEventArgs e)
        {
            // For heat 3, this picks Heats[3] as the next heat, using the same numbering.
            this.DataContext = mDerby.Heats[Heat.Number];
        }

        private void btnHeatReport_Click(object sender, RoutedEventArgs e)
        {
            Heat aHeat = this.DataContext as Heat;
            if (null != aHeat)
            {
                HeatReportDialog reportDlg = new HeatReportDialog(aHeat) { Owner = Application.Current.MainWindow
                    , WindowStartupLocation = WindowStartupLocation.CenterOwner };
                reportDlg.ShowDialog();
            }
        }

        private void btnGateFunctions_Click(object sender, RoutedEventArgs e)
        {
            Button theButton = sender as Button;
            if (null != theButton)
            {
                // Opens the button's context menu just below it on a normal click, instead of
                // needing a right click.
                theButton.ContextMenu.IsEnabled = true;
                theButton.ContextMenu.PlacementTarget = theButton;
                theButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                theButton.ContextMenu.IsOpen = true;
            }
        }

        private void rstGateForRace_Click(object sender, RoutedEventArgs e)
        {
            Race theRace = lstRaces.SelectedItem as Race;

            // Reapplies the lane mask for the selected race, even one that is complete, unlike the
            // mask set on a selection change.
            if (null != theRace && DerbyDay.Properties.Settings.Default.MicroWizGateEnabled)
            {
                maskFinishGate(theRace);
            }
        }
    }
}
