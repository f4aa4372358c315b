using System;
using System.Collections.Generic;
using System.Linq;

namespace DerbyDay.Library
{
	/// <summary>
	/// Follows the first unfinished race of the last heat and raises RefreshRequired when results,
	/// a heat start or a winner change what should be shown.
	/// </summary>
	public class DerbyObserver : IDisposable
	{
		public event EventHandler<DerbyObserverRefreshRequiredEventArgs> RefreshRequired;

		private Derby mDerby;

		/// <summary>
		/// Gets current heat.
		/// </summary>
		/// <value>Current heat.</value>
		public Heat CurrentHeat
		{
			get
			{
				return mCurrentHeat;
			}
		}

		/// <summary>
		/// Gets current race.
		/// </summary>
		/// <value>Current race.</value>
		public Race CurrentRace
		{
			get
			{
				return mCurrentRace;
			}
		}

		/// <summary>
		/// Gets derby.
		/// </summary>
		/// <value>Derby.</value>
		public Derby Derby
		{
			get
			{
				return mDerby;
			}
		}

		/// <summary>
		/// Gets heat races.
		/// </summary>
		/// <value>Heat races.</value>
		public List<Race> HeatRaces
		{
			get
			{
				List<Race> currentHeatRaces = new List<Race>();

				//start with heat racing, ignore standings

				if (mDerby.Heats.Count > 0)
				{
					Heat heat = mDerby.Heats[mDerby.Heats.Count - 1];

					int startIndex = heat.Races.IndexOf(mCurrentRace);

					// Starting one race before the current one keeps the race just run in the
					// list. For example, if the current race is at index 3, the list holds races
					// from index 2 onward. If the current race is null or not found, IndexOf gives
					// -1, and the range check then returns every race.
					startIndex -= 1;

					for (int i = startIndex; i < heat.Races.Count; i++)
					{
						if (i >= 0 && i < heat.Races.Count)
						{
							currentHeatRaces.Add(heat.Races[i]);
						}
					}
				}

				return currentHeatRaces;
			}
		}

		private Heat mCurrentHeat = null;

		private Race mCurrentRace = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="DerbyObserver" /> class.
		/// </summary>
		/// <param name="derby">Derby.</param>
		public DerbyObserver(Derby derby)
		{
			mDerby = derby;
			mDerby.ResultsEntered += new EventHandler<ResultsEnteredEventArgs>(mDerby_ResultsEntered);
			mDerby.HeatStarted += new EventHandler(mDerby_HeatStarted);
			mDerby.DerbyCompleted += new EventHandler(mDerby_DerbyCompleted);

			setCurrentRace();
		}
		/// <summary>
		/// The derby's handlers keep the observer alive, so they are removed here and not in a
		/// finalizer, which could never run while they are attached.
		/// </summary>
		public void Dispose()
		{
			// Delegate removal matches by target and method, so these new instances remove the
			// handlers added in the constructor.
			mDerby.ResultsEntered -= new EventHandler<ResultsEnteredEventArgs>(mDerby_ResultsEntered);
			mDerby.HeatStarted -= new EventHandler(mDerby_HeatStarted);
			mDerby.DerbyCompleted -= new EventHandler(mDerby_DerbyCompleted);
		}

		private void mDerby_DerbyCompleted(object sender, EventArgs e)
		{
			if (mDerby.Winner != null && RefreshRequired != null)
			{
				RefreshRequired(this, new DerbyObserverRefreshRequiredEventArgs(DerbyObserverRefreshType.Winner));
			}
		}

		/// <summary>
		/// Determines the current heat and race.
		/// </summary>
		private void setCurrentRace()
		{
			// If every race in the last heat is complete, the current race and heat are left
			// unchanged.
			if (mDerby.Heats.Count > 0)
			{
				foreach (Race race in mDerby.Heats[mDerby.Heats.Count - 1].Races)
				{
					if (race.IsComplete == false)
					{
						mCurrentRace = race;
						mCurrentHeat = mDerby.Heats[mDerby.Heats.Count - 1];

						break;
					}
				}
			}
		}

		/// <summary>
		/// Handles derby's ResultsEntered event
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments</param>
		private void mDerby_ResultsEntered(object sender, ResultsEnteredEventArgs e)
		{
			// Results for any race other than the current one raise no refresh.
			if (mCurrentRace == e.Race)
			{
				/*
				 * if the ResultsEntered race and the CurrentRace are the same
				 * and the heat is complete, you know that the race was the last one
				 * in the heat 
				 */

				if (mCurrentHeat.IsRacingComplete)
				{
					//heat is complete, return due to heat complete event args
					DerbyObserverRefreshRequiredEventArgs args = new DerbyObserverRefreshRequiredEventArgs(DerbyObserverRefreshType.HeatComplete);

					if (RefreshRequired != null)
					{
						RefreshRequired(this, args);
					}

					// Returning here means a HeatComplete refresh is never followed by a Race
					// refresh.
					return;
				}
				else
				{
					//the race entered was for the current heat so update the current race and heat

					mCurrentRace = mCurrentHeat.Races[mCurrentRace.Number];
				}

				if (RefreshRequired != null)
				{
					RefreshRequired(this, new DerbyObserverRefreshRequiredEventArgs(DerbyObserverRefreshType.Race));
				}
			}
		}

		/// <summary>
		/// Handles derby's HeatStarted event
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments</param>
		private void mDerby_HeatStarted(object sender, EventArgs e)
		{
			if (mDerby.Heats.Count > 0)
			{
				// The heat is set before setCurrentRace, so it becomes current even when all its
				// races are already complete.
				mCurrentHeat = mDerby.Heats[mDerby.Heats.Count - 1];

				setCurrentRace();

				if (RefreshRequired != null)
				{
					RefreshRequired(this, new DerbyObserverRefreshRequiredEventArgs(DerbyObserverRefreshType.HeatStart));
				}
			}
		}

		/// <summary>
		/// Gets standings cars (specifically for CombinedStandingsDataTemplate)
		/// </summary>
		internal List<StandingsCar> Standings
		{
			get
			{
				List<StandingsCar> standingsCars = new List<StandingsCar>();

				bool showEliminationLine = false;
				// Only the first car in Standings order with at least EliminationPoints gets the
				// line. Later such cars are still flagged eliminated.
				bool showEliminationLineTurn = true;

				foreach (Car car in mDerby.Standings)
				{
					if (showEliminationLineTurn == true)
					{
						if (car.Points >= mDerby.EliminationPoints)
						{
							showEliminationLine = true;
							showEliminationLineTurn = false;
						}
					}
					
					// The display name takes the form "Name (#Number)", for example "Red (#7)".
					standingsCars.Add(new StandingsCar(string.Format("{0} (#{1})", car.Name, car.Number), car.Points, car.Points >= mDerby.EliminationPoints, showEliminationLine));
					// Resetting here keeps the line from showing on more than one car.
					showEliminationLine = false;
				}

				return standingsCars;
			}
		}
	}

	/// <summary>
	/// StandingsCar used by CombinedStandingsDataTemplateSelector
	/// </summary>
	internal class StandingsCar
	{
		private string mName;
		private int mPoints;
		private bool mIsEliminated;
		private bool mShowEliminationLine;

		/// <summary>
		/// Initializes a new instance of the <see cref="StandingsCar" /> class.
		/// </summary>
		/// <param name="name">Car name</param>
		/// <param name="points">Car points</param>
		/// <param name="isEliminated">Set to true for eliminated car</param>
		/// <param name="showEliminationLine">Set to true to show the elimination line</param>
		public StandingsCar(string name, int points, bool isEliminated, bool showEliminationLine)
		{
			mName = name;
			mPoints = points;
			mIsEliminated = isEliminated;
			mShowEliminationLine = showEliminationLine;
		}

		/// <summary>
		/// Gets name.
		/// </summary>
		/// <value>Name.</value>
		public string Name
		{
			get
			{
				return mName;
			}
		}

		/// <summary>
		/// Gets points.
		/// </summary>
		/// <value>Points.</value>
		public string Points
		{
			get
			{
				return mPoints.ToString();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is eliminated.
		/// </summary>
		/// <value><c>true</c> if this instance is eliminated; otherwise, <c>false</c>.</value>
		public bool IsEliminated
		{
			get
			{
				return mIsEliminated;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance show elimination line.
		/// </summary>
		/// <value><c>true</c> if this instance show elimination line; otherwise, <c>false</c>.</value>
		public bool ShowEliminationLine
		{
			get
			{
				return mShowEliminationLine;
			}
		}
	}
}
