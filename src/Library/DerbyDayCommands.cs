namespace DerbyDay.Library {
	using System.Windows.Input;

	/// <summary>
	/// Handle all DerbyDay commands and expose as singleton instances.
	/// </summary>
	/// <remarks>
	/// "Routed" commands in WPF provide a nice way to decouple the 
	/// object(s) implementing command functionality from the object(s)
	/// exposing the command as a button or menu item.  For example,
	/// the logic necessary to complete a heat is no worry to the button
	/// you're clicking or the menu item you're showing.
	/// </remarks>
	public static class DerbyDayCommands {
		/// <summary>
		/// Register a new pinewood derby car.
		/// </summary>
		static RoutedCommand mAddCarCommand;
        static RoutedCommand mOpenObserverCommand;

        /// <summary>
        /// No handler lives here; whichever element on the routing path binds this command decides
        /// what it does.
        /// </summary>
        public static RoutedCommand OpenObserver {
            get {
                // Created on first read; every later read returns this same instance, so a
                // CommandBinding and the button or menu item that raise it refer to one command.
                if (mOpenObserverCommand == null) {
                    mOpenObserverCommand = new RoutedCommand();
                }

                return mOpenObserverCommand;
            }
        }

		/// <summary>
		/// Register a new pinewood derby car.
		/// </summary>
		public static RoutedCommand AddCar {
			get {
				// CommandBinding matches commands by reference, so a second instance would never
				// reach an existing binding.
				if (mAddCarCommand == null) {
					mAddCarCommand = new RoutedCommand();
				}

				return mAddCarCommand;
			}
		}

		static RoutedCommand mStartRegistrationCommand;

		/// <summary>
		/// Start heat 0 and bring up the registration page.
		/// </summary>
		public static RoutedCommand StartRegistration {
			get {
				if (mStartRegistrationCommand == null) {
					// A plain RoutedCommand carries no display text, so button and menu labels
					// come from wherever the command is used.
					mStartRegistrationCommand = new RoutedCommand();
				}

				return mStartRegistrationCommand;
			}
		}

        static RoutedCommand mStartRaceCommand;

		/// <summary>
		/// Start a new heat or current heat (if not already running).
		/// </summary>
		public static RoutedCommand StartRace {
			get {
                // If no binding's CanExecute reports true, buttons bound to this command stay
                // disabled; the command itself holds no heat state.
                if (mStartRaceCommand == null) {
                    mStartRaceCommand = new RoutedCommand();
                }

                return mStartRaceCommand;
			}
		}

		static RoutedCommand mFinishHeatCommand;

		/// <summary>
		/// Finish the current heat.
		/// </summary>
		public static RoutedCommand FinishHeat {
			get {
                if (mFinishHeatCommand == null) {
                    mFinishHeatCommand = new RoutedCommand();
                }

                return mFinishHeatCommand;
			}
		}

        static RoutedCommand mOpenHeatCommand;

		/// <summary>
		/// Open the specified heat for modification (or just to view it).
		/// </summary>
		public static RoutedCommand OpenHeat {
			get {
                if (mOpenHeatCommand == null) {
                    mOpenHeatCommand = new RoutedCommand();
                }

                return mOpenHeatCommand;
			}
		}

        static RoutedCommand mHomePaneCommand;

		/// <summary>
		/// Show the primary/home page of the DerbyDay framework.
		/// </summary>
		public static RoutedCommand HomePane {
			get {
                if (mHomePaneCommand == null) {
                    mHomePaneCommand = new RoutedCommand();
                }

                return mHomePaneCommand;
			}
		}

        static RoutedCommand mClearRaceResultCommand;

        /// <summary>
        /// Created with no name or input gestures, so only elements bound to it in markup or code
        /// can raise it.
        /// </summary>
        public static RoutedCommand ClearRaceResult {
            get {
                if (mClearRaceResultCommand == null) {
                    mClearRaceResultCommand = new RoutedCommand();
                }

                return mClearRaceResultCommand;
            }
        }

        static RoutedCommand mConfigureCommand;

        /// <summary>
		/// Show the configuration info dialog.
		/// </summary>
		public static RoutedCommand Configure {
			get {
                if (mConfigureCommand == null) {
                    mConfigureCommand = new RoutedCommand();
                }

                return mConfigureCommand;
			}
		}

		static RoutedCommand mGateSettingsCommand;

		/// <summary>
		/// Show the MicroWiz gate settings dialog.
		/// </summary>
		public static RoutedCommand GateSettings {
			get {
                if (mGateSettingsCommand == null) {
                    mGateSettingsCommand = new RoutedCommand();
                }

                return mGateSettingsCommand;
			}
		}

        static RoutedCommand mStandingsCommand;

        /// <summary>
		/// Show the standings dialog.
		/// </summary>
		public static RoutedCommand Standings {
			get {
                if (mStandingsCommand == null) {
                    mStandingsCommand = new RoutedCommand();
                }

                return mStandingsCommand;
			}
		}

        static RoutedCommand mCarReport;

        /// <summary>
		/// Show the car report.
		/// </summary>
		public static RoutedCommand CarReport {
			get {
                if (mCarReport == null) {
                    mCarReport = new RoutedCommand();
                }

                return mCarReport;
			}
		}
	}
}
