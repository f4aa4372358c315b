/*
 * Holds one heat of a derby. Cars are dealt into races in order until each race fills, and the
 * heat is then closed to rebalance its last race. After that, results are entered race by race and
 * the derby refreshes points. AddToRace must come before CloseHeat, and CloseHeat before
 * StartHeat, which sets the race cursor that EnterRaceResults advances. The heat reaches its
 * track's derby to find its own position and the earlier heats, which it uses for numbering and
 * for summing a car's finishing places. Save and Load write and read the closed flag, race cursor
 * and races as one Heat element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml;
using System.Collections.ObjectModel;

namespace DerbyDay.Library
{
    public class Heat : INotifyPropertyChanged
    {
        private Track mTrack;
        private Collection<Race> mRaces;
        /// <summary>
        /// Index of the next race to receive results; it is -1 until StartHeat sets it to 0.
        /// </summary>
        private int mCurrentRace = -1;
        /// <summary>
        /// Set by CloseHeat; after that AddToRace refuses cars and StartHeat is allowed.
        /// </summary>
        private bool mHeatClosed = false;

        public Heat( Track track )
        {
            mTrack = track;
            mRaces = new Collection<Race>();
        }
       
        public int Number
        {
            get
            {
                // One-based position in the derby's heat list, so the first heat is 1; with no
                // track, or when the heat is not in the list (IndexOf gives -1), the result is 0.
                if (mTrack != null)
                    return mTrack.Derby.Heats.IndexOf(this) + 1;
                else
                    return 0;
            }
        }

        public bool IsRacingComplete
        {
            get
            {
                if (mRaces != null)
                {
                    // A heat with no races counts as complete, since the loop finds nothing
                    // unfinished.
                    foreach (Race race in mRaces)
                    {
                        if (!race.IsComplete)
                            return false;
                    }

                    return true;
                }
                else
                    return false;
            }
        }

        public Collection<Race> Races
        {
            get
            {
                return mRaces;
            }
        }

        internal void AddToRace(Car car)
        {
            if (mHeatClosed)
                throw new InvalidOperationException("Cars cannot be added to a closed heat");

            Race race = null;

            // Only the last race is filled; earlier races are already full, so cars land in the
            // order they are added.
            if (mRaces.Count > 0 && !mRaces[mRaces.Count-1].IsFull)
            {
                race = mRaces[mRaces.Count-1];
            }

            if (race == null)
            {
                race = new Race(mTrack);
                // Race numbers are one-based and follow list order, e.g. the third race created
                // gets 3.
                race.Number = mRaces.Count + 1;
                mRaces.Add(race);
            }

            race.AddCar(car);
        }

        internal void CloseHeat()
        {
            if (!mHeatClosed)
            {
                mHeatClosed = true;

                // Runs only when there are at least two races and the last one is not paired; one
                // car is then moved from the second-to-last race into the last.
                if (mRaces.Count > 1 && !mRaces[mRaces.Count - 1].IsPaired)
                {
                    // Points of the first occupied lane in the last race are the target to match;
                    // the value stays -1 if that race has no cars.
                    int points = -1;
                    Race pairFrom = mRaces[mRaces.Count - 2];
                    Race pairTo = mRaces[mRaces.Count - 1];
                    foreach (Lane l in pairTo.Lanes)
                    {
                        if (l.Participant != null)
                        {
                            points = l.Participant.Points;
                            break;
                        }
                    }
                    Lane from = null;
                    int minLane = mTrack.LaneCount - 1;
                    // Scans lanes from highest to lowest and takes the first car whose points
                    // equal the target, while tracking the lowest-points car as a fallback; ties
                    // for lowest keep the higher lane because the comparison is strict. Example:
                    // target 4, lanes 0..3 holding 2,5,4,1 points: lane 3 sets min to 1, then lane
                    // 2 matches 4 and is the car moved.
                    for (int lane = mTrack.LaneCount - 1, min = int.MaxValue; lane >= 0; lane--)
                    {
                        if (pairFrom.Lanes[lane].Participant != null && pairFrom.Lanes[lane].Participant.Points == points)
                        {
                            from = pairFrom.Lanes[lane];
                            break;
                        }
                        else if (pairFrom.Lanes[lane].Participant != null && pairFrom.Lanes[lane].Participant.Points < min)
                        {
                            min = pairFrom.Lanes[lane].Participant.Points;
                            minLane = lane;
                        }
                    }
                    if (from == null)
                        from = pairFrom.Lanes[minLane];
                    pairTo.AddCar(from.Participant);
                    // Clearing the old lane keeps the moved car in only one race of this heat.
                    from.Participant = null;
                }
            }
        }

        public void StartHeat()
        {
            if (!mHeatClosed)
                throw new InvalidOperationException("Cannot start heat when it is not closed");

            mCurrentRace = 0;
        }

        public void EnterRaceResults( int[] results )
        {
            // At most one result per lane is accepted; fewer is allowed.
            if (results == null || results.Length > mTrack.LaneCount)
                throw new ArgumentOutOfRangeException("results");

            mRaces[mCurrentRace].EnterResults(results);
            // Advancing the cursor makes the next call fill the following race, and the derby then
            // recalculates points.
            ++mCurrentRace;

            mTrack.Derby.RefreshPoints();
        }

        /// <summary>
        /// Returns the first lane, in any race of this heat, holding this exact car reference, or
        /// null if the car is not in this heat.
        /// </summary>
        public Lane LookupLane(Car car)
        {
            foreach (Race race in mRaces)
            {
                foreach (Lane lane in race.Lanes)
                {
                    if (lane.Participant == car)
                        return lane;
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as LookupLane, but returns the race containing the car instead of its lane.
        /// </summary>
        public Race LookupRace(Car car)
        {
            foreach (Race race in mRaces)
            {
                foreach (Lane lane in race.Lanes)
                {
                    if (lane.Participant == car)
                        return race;
                }
            }

            return null;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        #region Save/Load

        internal void Save( XmlWriter writer )
        {
            // Element and attribute names here must match the ones Load reads.
            writer.WriteStartElement("Heat");
            writer.WriteAttributeString("HeatClosed", XmlConvert.ToString(mHeatClosed));
            writer.WriteAttributeString("CurrentRace", XmlConvert.ToString(mCurrentRace));
            writer.WriteStartElement("Races");
            foreach( Race race in mRaces )
            {
                race.Save(writer);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        internal void Load( XmlReader reader )
        {
            // Expects the reader to be positioned on the Heat start element; otherwise the heat is
            // left unchanged.
            if (reader != null && reader.Name == "Heat")
            {
                this.mHeatClosed = XmlConvert.ToBoolean(reader.GetAttribute("HeatClosed"));
                this.mCurrentRace = XmlConvert.ToInt32(reader.GetAttribute("CurrentRace"));
                reader.ReadToFollowing("Races");
                reader.Read(); // move to race element
                // Each Race element is loaded by Race.Load and then stepped past by two reads; the
                // loop ends on the first node not named Race.
                while (reader.Name == "Race")
                {
                    Race race = new Race(this.mTrack);
                    race.Load(reader);
                    mRaces.Add(race);
                    reader.Read();  // move to end element
                    reader.Read();  // move to next race element (or end of list)
                }

            }
        }

        #endregion

        internal List<Car> GetEliminatedCars()
        {
            List<Car> cars = new List<Car>();
            foreach (Race race in this.Races)
            {
                foreach (Lane lane in race.Lanes)
                {
                    if (lane.Participant != null)
                    {
                        // A first place adds nothing, and each place below first adds one; the
                        // same is summed over every earlier heat. E.g. 2nd here and 3rd in one
                        // earlier heat give 1+2=3, which eliminates the car when EliminationPoints
                        // is 3 or less.
                        int elimCount = lane.Result - 1;
                        for (int i = 0; i < this.mTrack.Derby.Heats.IndexOf(this); i++)
                            elimCount += this.mTrack.Derby.Heats[i].LookupLane(lane.Participant).Result-1;

                        if (elimCount >= this.mTrack.Derby.EliminationPoints)
                            cars.Add(lane.Participant);
                    }
                }
            }

            return cars;
        }

        internal bool IsRacingStarted
        {
            get
            {
                // True as soon as any race in the heat is complete.
                bool returnValue = false;
                foreach (Race race in this.Races)
                {
                    if (race.IsComplete)
                    {
                        returnValue = true;
                        break;
                    }
                }

                return returnValue;
                
            }
        }
    }
}
