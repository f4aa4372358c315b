/*
 * Main window that holds at most one open Derby, the .dby file path it belongs to, and the user
 * control currently shown in pnlMain. Most actions arrive as routed commands bound in the
 * constructor. Their CanExecute handlers mostly check whether a derby is open, and their Executed
 * handlers swap the visible pane through switchPane. A derby becomes current through New, Open or
 * a command-line path. Each of these paths subscribes mDerby_PropertyChanged, which drives the
 * saving icon, and then runs HomePane. Racing moves from StartRace, which builds heat 1, to
 * FinishHeat, which builds the next heat or a tie breaker, or announces the winner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.ComponentModel;
using System.IO;
using Microsoft.Win32;
using DerbyDay.Library;
using DerbyDay.MicroWiz;

namespace DerbyDay
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        /// <summary>
        /// The open derby, or null when none is open. Nearly every CanExecute handler returns false
        /// while this is null.
        /// </summary>
        private Derby mDerby;
        /// <summary>
        /// Path of the open derby's .dby file. New, Open and the command-line load set it, and New
        /// and Close use it to decide whether to save before letting go of the derby.
        /// </summary>
        private string mFileName;
        /// <summary>
        /// The control shown in pnlMain. Its type decides where finish gate results go and whether
        /// the StartRace, StartRegistration and FinishHeat handlers act.
        /// </summary>
        private UserControl mCurrentPane;
        /// <summary>
        /// The shared gate instance, taken from MicroWizardGate.Instance in the constructor and
        /// exposed through FinishGate.
        /// </summary>
        private DerbyDay.MicroWiz.MicroWizardGate mMicroWizGate;
        /// <summary>
        /// Save timers not yet ticked. Only the last one hides the saving icon.
        /// </summary>
        private int mSaveTimersRunning;

        public Window1()
        {
            InitializeComponent();

            // Restores the size, position and state that Window_Closing saved.
            UserPreferences prefs = new UserPreferences();
            Height = prefs.WindowHeight;
            Width = prefs.WindowWidth;
            Top = prefs.WindowTop;
            Left = prefs.WindowLeft;
            WindowState = prefs.WindowState;

            // Each binding pairs a command with its CanExecute and Executed handlers. WPF asks
            // CanExecute to enable or disable every menu item and button that uses the command.
            CommandBinding openCmdBinding = new CommandBinding(ApplicationCommands.Open);
            openCmdBinding.CanExecute += new CanExecuteRoutedEventHandler(openCmd_CanExecute);
            openCmdBinding.Executed += new ExecutedRoutedEventHandler(openCmd_Executed);
            CommandBindings.Add(openCmdBinding);

            CommandBinding newCmdBinding = new CommandBinding(ApplicationCommands.New);
            newCmdBinding.CanExecute += new CanExecuteRoutedEventHandler(newCmd_CanExecute);
            newCmdBinding.Executed += new ExecutedRoutedEventHandler(newCmd_Executed);
            CommandBindings.Add(newCmdBinding);

            CommandBinding closeCmdBinding = new CommandBinding(ApplicationCommands.Close);
            closeCmdBinding.CanExecute += new CanExecuteRoutedEventHandler(closeCmd_CanExecute);
            closeCmdBinding.Executed += new ExecutedRoutedEventHandler(closeCmd_Executed);
            CommandBindings.Add(closeCmdBinding);

            CommandBinding startRegCmdBinding = new CommandBinding(DerbyDayCommands.StartRegistration);
            startRegCmdBinding.CanExecute += new CanExecuteRoutedEventHandler(startRegistrationCmd_CanExecute);
            startRegCmdBinding.Executed += new ExecutedRoutedEventHandler(startRegistrationCmd_Executed);
            CommandBindings.Add(startRegCmdBinding);

            CommandBinding raceCmdBinding = new CommandBinding(DerbyDayCommands.StartRace);
            raceCmdBinding.CanExecute += new CanExecuteRoutedEventHandler(startRaceCmd_CanExecute);
            raceCmdBinding.Executed += new ExecutedRoutedEventHandler(startRaceCmd_Executed);
            CommandBindings.Add(raceCmdBinding);

            CommandBinding finishHeatBinding = new CommandBinding(DerbyDayCommands.FinishHeat);
            finishHeatBinding.CanExecute += new CanExecuteRoutedEventHandler(finishHeatCmd_CanExecute);
            finishHeatBinding.Executed += new ExecutedRoutedEventHandler(finishHeatCmd_Executed);
            CommandBindings.Add(finishHeatBinding);

            CommandBinding openHeatBinding = new CommandBinding(DerbyDayCommands.OpenHeat);
            openHeatBinding.CanExecute += new CanExecuteRoutedEventHandler(openHeatCmd_CanExecute);
            openHeatBinding.Executed += new ExecutedRoutedEventHandler(openHeatCmd_Executed);
            CommandBindings.Add(openHeatBinding);

            CommandBinding homePaneBinding = new CommandBinding(DerbyDayCommands.HomePane);
            homePaneBinding.CanExecute += new CanExecuteRoutedEventHandler(homePaneCmd_CanExecute);
            homePaneBinding.Executed += new ExecutedRoutedEventHandler(homePaneCmd_Executed);
            CommandBindings.Add(homePaneBinding);

            CommandBinding configureBinding = new CommandBinding(DerbyDayCommands.Configure);
            configureBinding.CanExecute += new CanExecuteRoutedEventHandler(configureCmd_CanExecute);
            configureBinding.Executed += new ExecutedRoutedEventHandler(configureCmd_Executed);
            CommandBindings.Add(configureBinding);

            CommandBinding configureGateBinding = new CommandBinding(DerbyDayCommands.GateSettings);
            configureGateBinding.CanExecute += new CanExecuteRoutedEventHandler(gateSettingsCmd_CanExecute);
            configureGateBinding.Executed += new ExecutedRoutedEventHandler(gateSettingsCmd_Executed);
            CommandBindings.Add(configureGateBinding);

            CommandBinding standingsBinding = new CommandBinding(DerbyDayCommands.Standings);
            standingsBinding.CanExecute += new CanExecuteRoutedEventHandler(standingsCmd_CanExecute);
            standingsBinding.Executed += new ExecutedRoutedEventHandler(standingsCmd_Executed);
            CommandBindings.Add(standingsBinding);

            CommandBinding observerBinding = new CommandBinding(DerbyDayCommands.OpenObserver);
            observerBinding.CanExecute += new CanExecuteRoutedEventHandler(observerCmd_CanExecute);
            observerBinding.Executed += new ExecutedRoutedEventHandler(observerCmd_Executed);
            CommandBindings.Add(observerBinding);

            CommandBinding carReportBinding = new CommandBinding(DerbyDayCommands.CarReport);
            carReportBinding.CanExecute += new CanExecuteRoutedEventHandler(carReportCmd_CanExecute);
            carReportBinding.Executed += new ExecutedRoutedEventHandler(carReportCmd_Executed);
            CommandBindings.Add(carReportBinding);

            // The results handler is attached even when the gate is disabled, because
            // mMicroWizGate_ResultsReceived rechecks the enabled setting for each result.
            mMicroWizGate = MicroWizardGate.Instance;
            mMicroWizGate.ResultsReceived += new EventHandler<RaceResultsEventArgs>(mMicroWizGate_ResultsReceived);
            if (Properties.Settings.Default.MicroWizGateEnabled)
            {
                // Lane order is pushed to the gate only while the gate is enabled.
                // showGateSettingsDialog pushes it again after the settings change.
                mMicroWizGate.SetReverseLaneOrder(Properties.Settings.Default.MicroWizReverseLaneOrder);
            }

            // check for updates
            updateDisplay1.UpdateController.CheckForUpdateCompleted
                += new Kjs.AppLife.Update.Controller.CheckForUpdateCompletedEventHandler(UpdateController_CheckForUpdateCompleted);
            // The outcome arrives through CheckForUpdateCompleted, which decides whether the
            // update display becomes visible.
            updateDisplay1.StartUpdateCheck();
        }

        void mMicroWizGate_ResultsReceived(object sender, RaceResultsEventArgs e)
        {
            // Results are passed on only while the gate is enabled and a race manager pane is
            // showing. Otherwise they are dropped.
            if (Properties.Settings.Default.MicroWizGateEnabled && mCurrentPane is ucRaceManager)
            {
                ((ucRaceManager)mCurrentPane).FinishGateResultsReceived(e.Results);
            }
        }

        internal MicroWizardGate FinishGate
        {
            get { return mMicroWizGate; }
        }

        void UpdateController_CheckForUpdateCompleted(object sender, Kjs.AppLife.Update.Controller.CheckForUpdateCompletedEventArgs e)
        {
            // Unsubscribes first so this handler reacts to a single check only.
            updateDisplay1.UpdateController.CheckForUpdateCompleted -= UpdateController_CheckForUpdateCompleted;
            // A successful check always shows the display.
            if (e.Error == null)
            {   // update check completed
                updateDisplay1.Visibility = Visibility.Visible;
            }
            else if (e.Error.InnerException != null && e.Error.InnerException is System.Net.WebException)
            {
                System.Net.WebException webEx = e.Error.InnerException as System.Net.WebException;
                // Name resolution and connect failures, such as when the machine is offline, keep
                // the display hidden. Any other WebException shows it. Errors whose inner
                // exception is not a WebException also leave it hidden.
                if (webEx.Status != System.Net.WebExceptionStatus.NameResolutionFailure &&
                    webEx.Status != System.Net.WebExceptionStatus.ConnectFailure)
                {   // some other weird exception we need to be warned about
                    updateDisplay1.Visibility = Visibility.Visible;
                }
            }
        }

        #region Commands

        private void closeCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Cancel leaves the derby open and unchanged.
            if (MessageBox.Show(this, "Close this derby?", "Derby Day!", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
            {
                return;
            }

            // Saves only when the derby's file already exists on disk.
            if (mDerby != null && !string.IsNullOrEmpty(mFileName) && System.IO.File.Exists(mFileName))
            {   // save the derby
                mDerby.Save();
            }
            // mDerby is not null here, because closeCmd_CanExecute disables Close when no derby is
            // open.
            mDerby.PropertyChanged -= new PropertyChangedEventHandler(mDerby_PropertyChanged);
            Title = "Derby Day!";
            // Dropping the pane reference and clearing the panel returns the window to its
            // no-derby state, which disables the derby-dependent commands.
            mCurrentPane = null;
            pnlMain.Children.Clear();
            mDerby = null;
        }

        private void closeCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = mDerby != null;
        }

        /// <summary>
        /// Opens a modeless observer window owned by this one, so several can be open at once.
        /// </summary>
        private void observerCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            (new ObserverWindow() { Owner = this }).Show();
        }

        private void observerCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = mDerby != null;
        }

        private void standingsCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Shows the standings for the open derby as a modal dialog centred on this window.
            new StandingsDialog(mDerby)
                {
                    Owner = this,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                }.ShowDialog();
        }

        private void standingsCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = mDerby != null;
        }

        private void carReportCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Shows the car report for the open derby as a modal dialog centred on this window.
            new CarReportDialog(mDerby)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.ShowDialog();
        }

        private void carReportCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The car report becomes available only once the derby has a winner.
            e.CanExecute = mDerby != null && mDerby.Winner != null;
        }

        private void configureCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The check on mDerby repeats the one in configureCmd_CanExecute.
            if (mDerby != null)
            {
                showConfigDialog(mDerby);
            }
        }

        private void configureCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = mDerby != null;
        }

        private void gateSettingsCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Gate settings are available even when no derby is open.
            e.CanExecute = true;
        }

        private void gateSettingsCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            showGateSettingsDialog();
        }

        private void homePaneCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A new home control is built on each run rather than reused.
            ucDerbyHome ctrl = new ucDerbyHome();
            switchPane(ctrl);
        }

        private void homePaneCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = mDerby != null;
        }

        /// <summary>
        /// Builds or rebuilds heat 1, shows its report, then runs the command bound to
        /// btnRaceManager in the markup with a null parameter.
        /// </summary>
        private void startRaceCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // If the race manager is already showing, the command does nothing.
            if (mCurrentPane != null && mCurrentPane is ucRaceManager)
            {   // yikes...shouldn't be here...
                return;
            }

            if (mDerby.Heats.Count == 0)
            {
                mDerby.CreateHeat();
            }
            else if (mDerby.Heats.Count == 1)
            {   // check to see if the user want to recreate heat 1
                // Example: with one heat, OK removes it and CreateHeat builds a fresh heat 1.
                // Cancel keeps the existing heat, and its report is still shown.
                if (MessageBox.Show("Re-create heat 1?", "Start Racing", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    mDerby.Heats.Remove(mDerby.Heats[0]);
                    mDerby.CreateHeat();
                }
            }
            else
            {
                // Two or more heats means racing is past heat 1. startRaceCmd_CanExecute disables
                // the command in that case.
                throw new InvalidOperationException("Too many heats to start race");
            }

            new HeatReportDialog(mDerby.Heats[0])
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                }.ShowDialog();

            btnRaceManager.Command.Execute(null);
        }

        /// <summary>
        /// The checks run in order. Fewer than two registered cars disables the command, more than
        /// one heat disables it, no heats enables it, and exactly one heat enables it only while
        /// racing in that heat has not started. No derby disables it.
        /// </summary>
        private void startRaceCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // check for registered cars
            if (mDerby != null && mDerby.RegisteredCars.Count < 2)
            {
                e.CanExecute = false;
                return;
            }

            if (mDerby != null && mDerby.Heats.Count > 1)
            {   // can't run the race if there are already heats
                e.CanExecute = false;
                return;
            }

            if (mDerby != null && mDerby.Heats.Count == 0)
            {
                e.CanExecute = true;
                return;
            }

            if(mDerby != null)
            {
                // Example: one heat whose racing has started returns false, so heat 1 can no
                // longer be rebuilt once racing begins.
                e.CanExecute = !mDerby.Heats[0].IsRacingStarted;
                return;
            }

            e.CanExecute = false;
        }

        private void openHeatCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // An int parameter is a 1-based heat number. Without one, the last heat is opened and
            // OnHeatStarted is raised.
            int heatNum = 0;
            if (e.Parameter != null && e.Parameter is int)
            {   // specific heat number passed in
                heatNum = (int)e.Parameter;
            }
            else
            {   // open last heat
                heatNum = mDerby.Heats.Count;
                mDerby.OnHeatStarted();
            }

            int index = 0;
            // Example: heatNum 3 gives index 2. A heatNum of 0 or less stays at index 0 and opens
            // heat 1.
            if (heatNum > 0)
            {
                index = heatNum - 1;
            }
            // A number past the end, such as 5 when there are four heats, opens nothing.
            if (index >= 0 && index < mDerby.Heats.Count)
            {   // open the heat
                // The race manager gets the derby through its constructor and the chosen heat as
                // its DataContext.
                ucRaceManager ctrl = new ucRaceManager(mDerby);
                ctrl.DataContext = mDerby.Heats[index];
                switchPane(ctrl);
            }
        }

        private void openHeatCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            int heatNumber = 0;
            if (e.Parameter != null && e.Parameter is int)
            {
                heatNumber = (int)e.Parameter;
            }

            // Enabled when heats exist and the requested number is no higher than the count. A
            // missing parameter counts as 0.
            e.CanExecute = mDerby != null && mDerby.Heats.Count > 0 && mDerby.Heats.Count >= heatNumber;
        }

        private void finishHeatCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The cast relies on finishHeatCmd_CanExecute, which allows the command only while a
            // race manager pane is showing.
            Heat heat = ((ucRaceManager)mCurrentPane).Heat;
            // Acts only when the shown heat is the last one and its racing is complete. Otherwise
            // nothing happens.
            if (heat != null && heat.IsRacingComplete && mDerby.Heats.IndexOf(heat) == mDerby.Heats.Count - 1)
            {   // check to see if the derby is over
                if(mDerby.Winner != null)
                {   // check for need for a tie breaker
                    bool needTieBreaker = false;
                    // Standings are 0-based, so [1] and [2] are second and third place. A tie
                    // means the same race count and the same points.
                    if(mDerby.Standings.Count >= 3)
                    {
                        if (mDerby.Standings[1].RaceCount == mDerby.Standings[2].RaceCount 
                            && mDerby.Standings[1].Points == mDerby.Standings[2].Points)
                        {   // 2nd and 3rd place are tied in points and heats...need a tie breaker
                            needTieBreaker = true;
                        }
                    }
                    // Example: with points 20, 15, 12 and 12 and equal race counts, second and
                    // third differ but third and fourth tie, so a tie breaker is needed.
                    if(!needTieBreaker && mDerby.Standings.Count >= 4)
                    {
                        if (mDerby.Standings[2].RaceCount == mDerby.Standings[3].RaceCount
                            && mDerby.Standings[2].Points == mDerby.Standings[3].Points)
                        {   // 3rd and 4th place are tied in points and heats...need a tie breaker
                            needTieBreaker = true;
                        }
                    }

                    if(needTieBreaker)
                    {   // alert
                        MessageBox.Show(this, "The derby winner has been determined, however a tie " +
                            "breaker heat is required to determine the second and third place car.",
                            "Derby Day!", MessageBoxButton.OK, MessageBoxImage.Information);
                        // The tie breaker becomes the last heat, so its report and its race
                        // manager pane both use the final index.
                        mDerby.CreateTieBreakerHeat();
                        new HeatReportDialog(mDerby.Heats[mDerby.Heats.Count - 1])
                        {
                            Owner = Application.Current.MainWindow,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        }.ShowDialog();
                        mDerby.OnHeatStarted();
                        ucRaceManager ctrl = new ucRaceManager(mDerby);
                        ctrl.DataContext = mDerby.Heats[mDerby.Heats.Count - 1];
                        switchPane(ctrl);
                    }
                    else
                    {   // announce the winner
                        (new WinnerDialog() { Owner = this, DataContext = mDerby.Winner }).ShowDialog();
                        // With a null target, the routed command starts from the element that has
                        // keyboard focus, and from there it reaches this window's Standings
                        // binding.
                        DerbyDayCommands.Standings.Execute(null, null);
                    }
                }
                else
                {
                    // No winner yet, so the next heat is built, its report is shown, OnHeatStarted
                    // is raised and the heat opens in a new race manager pane.
                    mDerby.CreateHeat();
                    new HeatReportDialog(mDerby.Heats[mDerby.Heats.Count - 1])
                    {
                        Owner = Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    }.ShowDialog();
                    mDerby.OnHeatStarted();

                    ucRaceManager ctrl = new ucRaceManager(mDerby);
                    ctrl.DataContext = mDerby.Heats[mDerby.Heats.Count - 1];
                    switchPane(ctrl);
                }
            }
        }

        private void finishHeatCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (mCurrentPane is ucRaceManager)
            {
                // Reads the heat from the pane's DataContext, which was set to the heat when the
                // pane was opened.
                Heat heat = mCurrentPane.DataContext as Heat;
                if(heat != null)
                {
                    // Same test as in finishHeatCmd_Executed: only the last heat, once complete,
                    // can be finished.
                    e.CanExecute = heat.IsRacingComplete 
                        && mDerby.Heats.IndexOf(heat) == mDerby.Heats.Count - 1;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void startRegistrationCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // If the registration pane is already showing, the command does nothing.
            if (mCurrentPane != null && mCurrentPane is ucRegistration)
            {   // yikes...shouldn't be here...
                return;
            }
            // The control receives the derby both as a constructor argument and as its
            // DataContext.
            ucRegistration reg = new ucRegistration(this.Derby);
            reg.DataContext = mDerby;
            switchPane(reg);
        }

        private void startRegistrationCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = mDerby != null;
        }

        public Derby Derby
        {
            get { return mDerby; }
        }

        private void newCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Before asking for a new path, the current derby is saved to its file if that file
            // exists.
            if (mDerby != null && !string.IsNullOrEmpty(mFileName) && System.IO.File.Exists(mFileName))
            {   // save this derby before opening a new one
                mDerby.Save(mFileName);
            }

            Microsoft.Win32.SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "derby file|*.dby";
            bool? result = dlg.ShowDialog(this);
            // A null or false dialog result leaves the current derby, file name and title
            // unchanged.
            if (result ?? false)
            {
                mFileName = dlg.FileName;

                // Detaching from the old derby stops its save events from toggling this window's
                // saving icon.
                if (mDerby != null) mDerby.PropertyChanged -= new PropertyChangedEventHandler(mDerby_PropertyChanged);
                mDerby = new Derby();
                // Saving straight away creates the file, so the File.Exists checks in Close and
                // New find it later.
                mDerby.Save(mFileName);

                // The configuration dialog is modal, so the title, handler and home pane are set
                // up only after it closes.
                showConfigDialog(mDerby);

                Title = string.Format("Derby Day! - {0}", System.IO.Path.GetFileName(mFileName));
                mDerby.PropertyChanged += new PropertyChangedEventHandler(mDerby_PropertyChanged);
                DerbyDayCommands.HomePane.Execute(null, this);
            }
        }

        /// <summary>
        /// Shows the configuration dialog modally, bound to mDerby and centred on this window.
        /// </summary>
        private void showConfigDialog(Derby derby)
        {
            (new DerbyConfigDialog()
            {
                DataContext = mDerby,
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }).ShowDialog();
        }

        private void showGateSettingsDialog()
        {
            GateSettingsDialog dlg = new GateSettingsDialog()
            {
                Owner = this
            };
            bool? result = dlg.ShowDialog();

            // Lane order is pushed to the gate only when the dialog returns true and the gate is
            // enabled.
            if (result == true && Properties.Settings.Default.MicroWizGateEnabled)
            {
                mMicroWizGate.SetReverseLaneOrder(Properties.Settings.Default.MicroWizReverseLaneOrder);
            }
        }
        private void newCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void openCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "derby file|*.dby";
            dlg.CheckFileExists = true;
            bool? result = dlg.ShowDialog(this);
            if (result ?? false)
            {
                try
                {
                    // Loading happens before any state changes, so a file that fails to load
                    // leaves the current derby, file name and title as they were.
                    Derby derby = Derby.Load(dlg.FileName);
                    if (mDerby != null) mDerby.PropertyChanged -= new PropertyChangedEventHandler(mDerby_PropertyChanged);
                    mDerby = derby;
                    mFileName = dlg.FileName;
                    Title = string.Format("Derby Day! - {0}", System.IO.Path.GetFileName(mFileName));
                    mDerby.PropertyChanged += new PropertyChangedEventHandler(mDerby_PropertyChanged);
                    DerbyDayCommands.HomePane.Execute(null, this);
                }
                catch(Exception)
                {
                    // Any exception from loading or switching to the derby ends here, with a
                    // generic message.
                    MessageBox.Show("There was an error loading the derby file.");
                }
            }
        }

        void mDerby_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A true IsSaving shows the icon at once. A false value starts a 2-second timer that
            // may hide it.
            if (e.PropertyName == "IsSaving")
            {   // display saving code
                if (mDerby.IsSaving)
                {
                    savingImage.Visibility = Visibility.Visible;
                }
                else
                {   // use a timer to display that the save has been completed
                    // Each finished save gets its own timer, which removes its handler and stops
                    // after one tick. The icon hides 2 seconds after the last save.
                    mSaveTimersRunning++;
                    DispatcherTimer saveTimer = new DispatcherTimer();
                    saveTimer.Interval = new TimeSpan(0, 0, 2);
                    saveTimer.Tick += new EventHandler(saveTimer_Tick);
                    saveTimer.Start();
                }
            }
        }

        void saveTimer_Tick(object sender, EventArgs e)
        {
            // The sender is the timer that ticked, so each timer detaches and stops only itself.
            DispatcherTimer saveTimer = sender as DispatcherTimer;
            saveTimer.Tick -= saveTimer_Tick;
            saveTimer.Stop();
            // Example: two saves finish a second apart. The first tick takes the count from 2 to 1
            // and keeps the icon, and the second takes it to 0 and hides it.
            if (--mSaveTimersRunning == 0)
                savingImage.Visibility = Visibility.Hidden;
        }

        private void openCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        #endregion

        /// <summary>
        /// Saves size, position and state for the constructor to restore on the next start.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (new UserPreferences()
            {
                WindowHeight = Height,
                WindowWidth = Width,
                WindowLeft = Left,
                WindowTop = Top,
                WindowState = WindowState
            }).Save();
        }

        private void switchPane(UserControl pane)
        {
            // The previous pane is removed only if it is still in the panel. Other children of
            // pnlMain stay in place.
            if (mCurrentPane != null && pnlMain.Children.Contains(mCurrentPane))
            {
                pnlMain.Children.Remove(mCurrentPane);
            }

            pnlMain.Children.Add(pane);
            mCurrentPane = pane;
            // The new pane becomes current and receives focus.
            mCurrentPane.Focus();
        }

        private void file_Save_Click(object sender, RoutedEventArgs e)
        {   // just save it
            // Saves to the derby's own file. It does nothing when no derby is open.
            if (mDerby != null)
            {
                mDerby.Save();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ArgsPath is set by App.OnStartup only when a command-line argument was passed.
            if (Application.Current.Properties["ArgsPath"] != null)
            {
                string fileName = Application.Current.Properties["ArgsPath"].ToString();
                // The file must exist and have the extension .dby after trimming. The comparison
                // is case-sensitive, so .DBY is skipped.
                if (File.Exists(fileName) && System.IO.Path.GetExtension(fileName).Trim() == ".dby")
                {
                    try
                    {
                        mDerby = Derby.Load(fileName);
                        mFileName = fileName;
                        Title = string.Format("Derby Day! - {0}", System.IO.Path.GetFileName(fileName));
                        // As in Open and New, the handler is attached so saves show the saving
                        // icon, and then the home pane is shown.
                        mDerby.PropertyChanged += new PropertyChangedEventHandler(mDerby_PropertyChanged);
                        DerbyDayCommands.HomePane.Execute(null, this);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("There was an error loading the derby file.");
                    }
                }
            }
        }
    }
}
