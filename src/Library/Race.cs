/*
 * A race keeps one lane per track lane, each of which may hold a car. Cars go into the empty lane
 * they have used least across the derby's heats. Results come in as car numbers ordered by
 * finishing place. They are checked against the lanes, stored on each lane, and the race is marked
 * complete before the derby refreshes points and is told. Clearing reverses this and saves the
 * derby. Save and Load round-trip a Race element with a nested Lanes list, and PropertyChanged
 * reports changes to IsComplete.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace DerbyDay.Library
{
    public class Race : INotifyPropertyChanged
    {
        private Collection<Lane> mLanes;
        private Track mTrack;
        private bool mIsComplete;
        private int mNumber;
        private List<PossibleRaceResult> mPossibleRaceResults;

        /// <summary>
        /// Lanes are numbered 1 through LaneCount, so a lane's number minus one is its index in
        /// Lanes, which AddCar relies on.
        /// </summary>
        public Race(Track track)
        {
            this.mTrack = track;

            mLanes = new Collection<Lane>();
            for (int i = 0; i < track.LaneCount; i++)
            {
                mLanes.Add(new Lane(track, i + 1));
            }
        }

        public Collection<Lane> Lanes
        {
            get
            {
                return mLanes;
            }
        }

        public int Number
        {
            get { return mNumber; }
            internal set { mNumber = value; }
        }

        /// <summary>
        /// True only when every lane has a participant, so a race with no lanes counts as full.
        /// </summary>
        public bool IsFull
        {
            get
            {
                foreach (Lane lane in mLanes)
                {
                    if (lane.Participant == null)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// True as soon as two lanes hold a participant, ending the scan early.
        /// </summary>
        public bool IsPaired
        {
            get
            {
                int count = 0;

                foreach (Lane lane in mLanes)
                {
                    if (lane.Participant != null)
                        count++;
                    if (count >= 2)
                        return true;
                }
                return false;
            }
        }

        public bool IsComplete
        {
            get { return mIsComplete; }
        }

        /// <summary>
        /// Built on first read with one entry per occupied lane, numbered from 1; cars in lanes 1
        /// and 3 give entries 1 and 2. The list is cached, so cars added afterwards do not change
        /// it.
        /// </summary>
        public List<PossibleRaceResult> PossibleRaceResults
        {
          get
          {
            if (mPossibleRaceResults == null)
            {
              mPossibleRaceResults = new List<PossibleRaceResult>();
              int result = 1;
              for (int i = 0; i < mLanes.Count; i++)
              {
                if (mLanes[i].Participant != null)
                {
                  mPossibleRaceResults.Add(new PossibleRaceResult(result));
                  result++;
                }
              }
            }
            return mPossibleRaceResults;
          }
        }

        /// <summary>
        /// Throws when full; otherwise tallies, per lane number, how many derby heats put this car
        /// in that lane.
        /// </summary>
        public void AddCar(Car car)
        {
            if (this.IsFull)
                throw new InvalidOperationException("Race is full");

            Dictionary<int, int> totals = new Dictionary<int, int>();
            foreach (Lane lane in this.Lanes)
                totals.Add(lane.Number, 0);
            foreach (Heat heat in this.mTrack.Derby.Heats)
            {
                Lane lane = heat.LookupLane(car);
                if(lane != null)
                {
                    totals[lane.Number]++;
                }
            }

            // Choose the lane that the car has driven in the fewest times.
            IOrderedEnumerable<KeyValuePair<int, int>> sortedLanes = totals.OrderBy(entry => entry.Value);

            bool laneFound = false;
            // With totals {1:2, 2:0, 3:1}, lanes are tried in the order 2, 3, 1, and the first
            // empty one takes the car.
            foreach(KeyValuePair<int, int> lane in sortedLanes)
            {
                if (Lanes[lane.Key - 1].Participant == null)
                {
                    Lanes[lane.Key - 1].Participant = car;
                    laneFound = true;
                    break;
                }
            }
            // If the ranked pass placed nothing, the first empty lane in index order is used
            // instead.
            if (!laneFound)
            {
                for (int i = 0; i < Lanes.Count; i++)
                {
                    if (Lanes[i].Participant == null)
                    {
                        Lanes[i].Participant = car;
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// results[i] is the car number finishing in place i+1, and zero or less leaves that place
        /// empty; {7, 0, 3} gives car 7's lane result 1 and car 3's lane result 3. An unknown or
        /// repeated car number throws, but lanes matched before the throw keep their new results.
        /// </summary>
        internal void EnterResults(int[] results)
        {
            if (results.Length > mLanes.Count)
                throw new ArgumentException("too many results");

            List<int> cars = new List<int>();
            for (int i = 0; i < results.Length; i++)
            {
                if (results[i] > 0)
                {
                    bool found = false;
                    foreach (Lane lane in mLanes)
                    {
                        if (lane.Participant != null && lane.Participant.Number == results[i])
                        {
                            if (cars.Contains(lane.Participant.Number))
                                throw new ArgumentException("invalid results");
                            cars.Add(lane.Participant.Number);
                            lane.Result = i + 1;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        throw new ArgumentException("invalid results");
                    found = false;
                }
            }
            // Completion is set before points are refreshed and the derby is told, so both run
            // with the race already complete.
            this.mIsComplete = true;

            mTrack.Derby.RefreshPoints();

            mTrack.Derby.OnResultsEntered(this);

            Notify("IsComplete");
        }

        internal void ClearResults()
        {
            // Unlike EnterResults, clearing also saves the derby after the points are refreshed.
            foreach (Lane lane in mLanes)
              lane.Result = 0;
          
            this.mIsComplete = false;

            mTrack.Derby.RefreshPoints();

            this.mTrack.Derby.Save();

            Notify("IsComplete");
        }

        #region Serialization
        /// <summary>
        /// Lanes write their own elements inside Lanes, the layout Load reads back.
        /// </summary>
        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("Race");
            writer.WriteAttributeString("IsComplete", XmlConvert.ToString(this.mIsComplete));
            writer.WriteAttributeString("Number", XmlConvert.ToString(this.mNumber));
            writer.WriteStartElement("Lanes");
            foreach (Lane lane in mLanes)
            {
                lane.Save(writer);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Replaces the lanes with those read, creating each one from its Number attribute before
        /// it loads itself. Reading stops at the first node after Lanes that is not named Lane.
        /// </summary>
        internal void Load(XmlReader reader)
        {
            mIsComplete = XmlConvert.ToBoolean(reader.GetAttribute("IsComplete"));
            mNumber = XmlConvert.ToInt32(reader.GetAttribute("Number"));
            mLanes.Clear();
            reader.ReadToFollowing("Lanes");
            reader.Read();
            while (reader.Name == "Lane")
            {
                Lane lane = new Lane(mTrack, XmlConvert.ToInt32(reader.GetAttribute("Number"))); 
                lane.Load(reader);
                mLanes.Add(lane);
                reader.Read();
            }
        }

        #endregion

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

    }
}
