/*
 * Holds one derby's state (cars, heats, track and scoring settings) and turns race results into
 * points, standings, a winner and the next heat. Points are not updated car by car as races
 * finish: RefreshPoints rebuilds every car's Points, RaceCount and times from the completed heats,
 * and Load calls it after reading. A car drops out once its Points reach EliminationPoints, and
 * Winner, Standings and both heat builders rely on those points being current. A new heat can only
 * be created after the previous one completes. XML persistence goes through the IXmlSerializable
 * members, whose read order must match their write order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ComponentModel;

namespace DerbyDay.Library
{
	public class Derby : IXmlSerializable, INotifyPropertyChanged
	{
		private DateTime mDate;
		/// <summary>
		/// Starts at 1 and only grows, so removing a car from RegisteredCars does not free its
		/// number for reuse.
		/// </summary>
		private int mNextCarNumber = 1;
		private ObservableCollection<Car> mRegisteredCars;
		private Collection<Heat> mHeats;
		private Track mTrack;
		private string mSavePath;
		private int mPackNumber;
		private string mRaceCoordinator;
		/// <summary>
		/// A car with this many points or more is out. A Winner exists once exactly one car is
		/// below it.
		/// </summary>
		private int mEliminationPoints;

		/// <summary>
		/// Defaults come from application settings, and the track receives a reference back to this
		/// derby.
		/// </summary>
		public Derby()
		{
			mDate = DateTime.Now;
			mPackNumber = 333;
			mEliminationPoints = DerbyDay.Properties.Settings.Default.DefaultEliminationPoints;
			mRegisteredCars = new ObservableCollection<Car>();
			mTrack = new Track(DerbyDay.Properties.Settings.Default.DefaultTrackLaneCount, this);
			mHeats = new Collection<Heat>();
		}

		public int PackNumber
		{
			get
			{
				return mPackNumber;
			}
			set
			{
				if (mPackNumber == value)
					return;
				mPackNumber = value;
				this.Notify("PackNumber");
			}
		}

		public string RaceCoordinator
		{
			get
			{
				return mRaceCoordinator;
			}
			set
			{
				if (value == mRaceCoordinator) return;
				mRaceCoordinator = value;
				this.Notify("RaceCoordinator");
			}
		}

		public DateTime Date
		{
			get
			{
				return mDate;
			}
			set
			{
				if (mDate == value)
					return;
				mDate = value;
				this.Notify("Date");
			}
		}

		public int LaneCount
		{
			get
			{
				if (mTrack == null) return 0;
				return mTrack.LaneCount;
			}
			set
			{
				// The lane count is held by the track, so with no track the set is dropped.
				if (mTrack != null && mTrack.LaneCount == value)
					return;
				if (mTrack != null)
				{
					mTrack.LaneCount = value;
					this.Notify("LaneCount");
				}
			}
		}

		public int EliminationPoints
		{
			get
			{
				return mEliminationPoints;
			}
			set
			{
				// Once the first heat has started racing, the threshold is frozen so the
				// elimination rule cannot change mid-derby. Later sets are ignored without notice.
				if(Heats.Count > 0 && Heats[0].IsRacingStarted)
					return;
				mEliminationPoints = value;
				this.Notify("EliminationPoints");
			}
		}

		public ObservableCollection<Car> RegisteredCars
		{
			get
			{
				return mRegisteredCars;
			}
		}

		public List<Car> Standings
		{
			get
			{
				// Enumerable sorts are stable, so the second sort makes RaceCount (descending) the
				// primary key and Points (ascending) the tiebreak. Example: A(RaceCount 3, 1 pt),
				// B(3, 0 pts) and C(2, 0 pts) come out as B, A, C.
				IOrderedEnumerable<Car> result = mRegisteredCars.OrderBy(car => car.Points).OrderByDescending(car => car.RaceCount);
				//clean up ties
				if (Winner != null)
				{
					int currentRace = Winner.RaceCount;
					var lst = result.ToList();
					for (int index = 0; index < lst.Count(); index++)
					{
						if (lst[index].RaceCount == currentRace)
						{
							for (int backWalk = index; backWalk > 0; backWalk--)
							{
								if (lst[backWalk - 1].RaceCount != currentRace)
								{
									//swap backWalk record with backWalk-1 record
									var swap = lst[backWalk - 1];
									lst[backWalk - 1] = lst[backWalk];
									lst[backWalk] = swap;
								}
							}
						}
					}
					return lst;
				}

				return result.ToList();
			}
		}

		public Track Track
		{
			get
			{
				return mTrack;
			}
		}

		public Collection<Heat> Heats
		{
			get
			{
				return mHeats;
			}
		}

		public int NextCarNumber
		{
			get
			{
				return mNextCarNumber;
			}
		}

		public Car Winner
		{
			get
			{
				// Exactly one car below the threshold means a winner. Zero or several mean racing
				// continues, and the property returns null.
				var eligible = mRegisteredCars.Where(entry => entry.Points < mEliminationPoints).ToList();
				if (eligible.Count == 1)
					return eligible[0];
				return null;
			}
		}

		public void RegisterCar(Car car)
		{
			// The post-increment gives the car the current number and moves the counter on. For
			// example, the first car gets 1 and NextCarNumber becomes 2.
			car.Number = mNextCarNumber++;
            Notify("NextCarNumber");
			mRegisteredCars.Add(car);
		}

		public void RefreshPoints()
		{
			// Every car is reset first so that repeated calls do not double-count.
			foreach (Car car in mRegisteredCars)
			{
				car.Points = 0;
				car.RaceCount = 0;
				car.TimeTracker.Reset();
			}

			foreach (Heat heat in mHeats)
			{
				// Heats still racing contribute nothing.
				if (heat.IsRacingComplete)
				{
					foreach (Car car in mRegisteredCars)
					{
						Lane lane = heat.LookupLane(car);
						if (lane != null)
						{
							// First place adds no points, second place adds one, and so on. With
							// EliminationPoints 3, finishing third twice gives 2 + 2 = 4 and the
							// car is out.
							car.Points += lane.Result - 1;
							car.TimeTracker.AddRace(lane.ElapsedTime);
							// This is not a tally. It ends as the number of the last completed
							// heat, in list order, that includes the car.
							car.RaceCount = heat.Number;
						}
					}
				}
			}
		}

		public event EventHandler<ResultsEnteredEventArgs> ResultsEntered;
		public event EventHandler HeatStarted;
		public event EventHandler DerbyCompleted;

		internal void OnDerbyCompleted()
		{
			// Completion is only announced when a single car remains below the threshold.
			if (this.Winner != null && DerbyCompleted != null)
				DerbyCompleted(this, EventArgs.Empty);
		}

		internal void OnResultsEntered(Race race)
		{
			if (ResultsEntered != null)
			{
				ResultsEnteredEventArgs args = new ResultsEnteredEventArgs(race);
				ResultsEntered(this, args);
			}
		}

		internal void OnHeatStarted()
		{
			if (HeatStarted != null)
				HeatStarted(this, EventArgs.Empty);
		}

        public void CreateTieBreakerHeat()
        {
            // Only one unfinished heat may exist at a time.
            if (Heats.Count > 0 && !Heats[Heats.Count - 1].IsRacingComplete)
                throw new InvalidOperationException("A new heat was created while the previous heat is not yet completed.");

            Heat newHeat = new Heat(mTrack);
            //Determine the cars that are tied behind the winner.
            int raceCount = 0;
            int pointCount = 0;
            // Standings is re-sorted on each access. Positions 1 and 2 are checked first, then 2
            // and 3, for cars level on both RaceCount and Points.
            if (Standings.Count >= 3)
            {
                if (Standings[1].RaceCount == Standings[2].RaceCount
                    && Standings[1].Points == Standings[2].Points)
                {
                    raceCount = Standings[1].RaceCount;
                    pointCount = Standings[1].Points;
                }
            }
            
            if(raceCount == 0 && Standings.Count >= 4)
            {
                if(Standings[2].RaceCount == Standings[3].RaceCount
                    && Standings[2].Points == Standings[3].Points)
                {
                    raceCount = Standings[2].RaceCount;
                    pointCount = Standings[2].Points;
                }
            }

            // A raceCount of 0 also means "no tie found", so a tie between cars that have not
            // raced is rejected, as is any call before a winner exists.
            if (Winner == null || raceCount == 0)
            {
                throw new InvalidOperationException("Tie breaker heat is invalid");
            }
            //set the lanes in the new heat to those tied cars
            foreach (Car car in Standings)
            {
                // Every car matching the tied pair is added, so three or more tied cars all race.
                if (car.RaceCount == raceCount && car.Points == pointCount)
                {
                    newHeat.AddToRace(car);
                }
            }
            newHeat.CloseHeat();
            //add the heat to the heats list
            mHeats.Add(newHeat);
        }

		public void CreateHeat()
		{
			if (mHeats.Count > 0 && !mHeats[mHeats.Count - 1].IsRacingComplete)
				throw new InvalidOperationException("A new heat was created while the previous heat is not yet completed.");

			Heat newHeat = new Heat(mTrack);

			//create a way to easily handle random sorted by ascending points and build the heat
			List<Car> sortedCars = SortHelper.Sort<Car>(mRegisteredCars, "Points asc").ToList();

			// Groups run from EliminationPoints - 1 down to 0, so the cars closest to elimination
			// are added first and cars at or above the threshold are never entered. With a
			// threshold of 3, the groups are 2, 1, 0.
			for (int currentPointGroup = EliminationPoints - 1; currentPointGroup >= 0 && currentPointGroup < mEliminationPoints; currentPointGroup--)//for each group of points
			{
				List<Car> matches = new List<Car>();
				foreach (Car car in sortedCars)//find the list of cars with that number of points
				{
					if (car.Points == currentPointGroup)
						matches.Add(car);
					// This relies on the ascending sort, since every later car has more points.
					if (car.Points > currentPointGroup)
						break;
				}

				if (matches.Count > 0)
				{
					//get a list of random sorted matches
					Random rnd = new Random();
					// Cars in the same point group are added in random order.
					var sortedMatches = matches.OrderBy(item => rnd.Next()).ToList();

					foreach (Car item in sortedMatches)
					{
						newHeat.AddToRace(item);
					}
				}

			}

			//close the heat
			newHeat.CloseHeat();

			//add the heat to the heats list
			mHeats.Add(newHeat);
        }

		public static Derby Load(string fileName)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException();

			Derby derby;
			XmlSerializer xs = new XmlSerializer(typeof(Derby));
			using (var stream = new FileStream(fileName, FileMode.Open))
				derby = (Derby)xs.Deserialize(stream);
			// The path is kept so that the parameterless Save writes back to the same file.
			derby.mSavePath = fileName;
			// Recomputes Points, RaceCount and times from the loaded heats.
			derby.RefreshPoints();
			return derby;
		}

		public void Save()
		{
			if (String.IsNullOrEmpty(mSavePath))
				throw new InvalidOperationException("No save path.");
			Save(mSavePath);
		}

		public void Save(string fileName)
		{
			// IsSaving is raised for the duration and is reset in the finally block even if
			// serialization throws.
			this.IsSaving = true;
			try
			{
				XmlSerializer xs = new XmlSerializer(typeof(Derby));
				TextWriter writer = new StreamWriter(fileName);
				xs.Serialize(writer, this);
				writer.Close();
				// The path is only updated after the write succeeds.
				mSavePath = fileName;
			}
			finally
			{
				this.IsSaving = false;
			}
		}

		private bool mIsSaving;
		public bool IsSaving
		{
			get { return mIsSaving; }
			set { if (mIsSaving != value) { mIsSaving = value; Notify("IsSaving"); } }
		}
		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// Attributes are read from the root element first. The elements that follow are read
			// in the same order WriteXml writes them: track, Cars, then Heats.
			mDate = XmlConvert.ToDateTime(reader.GetAttribute("DerbyDate"), XmlDateTimeSerializationMode.RoundtripKind);
			mNextCarNumber = XmlConvert.ToInt32(reader.GetAttribute("NextCarNumber"));
			mPackNumber = XmlConvert.ToInt32(reader.GetAttribute("PackNumber"));
			mRaceCoordinator = reader.GetAttribute("RaceCoordinator");
			mEliminationPoints = XmlConvert.ToInt32(reader.GetAttribute("EliminationPoints"));

			mTrack = Track.Load(this, reader);

			reader.ReadToFollowing("Cars");
			// Steps to the first child of Cars. The loop stops at the first node whose name is not
			// Car, such as the closing element.
			reader.Read();
			while (reader.Name == "Car")
			{
				Car car = new Car();
				car.Load(reader);
				mRegisteredCars.Add(car);
				reader.Read();
			}

			reader.ReadToFollowing("Heats");
			reader.Read();
			while (reader.Name == "Heat")
			{
				Heat heat = new Heat(mTrack);
				heat.Load(reader);
				mHeats.Add(heat);
				// Heats advance two nodes per entry where cars advance one, which depends on where
				// Heat.Load leaves the reader.
				reader.Read();
				reader.Read();
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			// XmlWriter requires attributes before any child content, so all attributes are
			// written ahead of the track and the collections.
			writer.WriteAttributeString("DerbyDate", XmlConvert.ToString(mDate, XmlDateTimeSerializationMode.RoundtripKind));
			writer.WriteAttributeString("NextCarNumber", XmlConvert.ToString(mNextCarNumber));
			writer.WriteAttributeString("PackNumber", XmlConvert.ToString(mPackNumber));
			writer.WriteAttributeString("RaceCoordinator", mRaceCoordinator);
			writer.WriteAttributeString("EliminationPoints", XmlConvert.ToString(mEliminationPoints));
			mTrack.Save(writer);
			writer.WriteStartElement("Cars");
			foreach (Car car in mRegisteredCars)
			{
				car.Save(writer);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("Heats");
			foreach (Heat heat in mHeats)
			{
				heat.Save(writer);
			}
			writer.WriteEndElement();
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected void Notify(string propName)
		{
			if (this.PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propName));
		}

		#endregion
	}
}
