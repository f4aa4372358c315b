using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using DerbyDay.Library;
using DerbyDay.MicroWiz;

namespace DerbyDay
{
    /// <summary>
    /// The results editor of the race that is its DataContext.
    /// </summary>
    public partial class ucSetRaceResults : UserControl
    {
        public ucSetRaceResults()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The car numbers in place order, as Race.EnterResults takes them. Each time in the
        /// editor is written to the lane of the car in that place.
        /// </summary>
        public int[] GetResults()
        {
            Race race = DataContext as Race;
            if (race == null)
                return new int[0];

            foreach (PossibleRaceResult result in race.PossibleRaceResults)
            {
                Lane lane = race.Lanes.FirstOrDefault(l => l.Participant != null && l.Participant.Number == result.CarNumber);
                if (lane != null)
                    lane.ElapsedTime = result.ElapsedTime;
            }
            return race.PossibleRaceResults.Select(result => result.CarNumber).ToArray();
        }

        /// <summary>
        /// Fills the rows from the gate: for each lane with a place and a car, that place's car
        /// number and time. The race itself changes only when the results are saved.
        /// </summary>
        public void EnterResults(List<LaneResult> results)
        {
            Race race = DataContext as Race;
            if (race == null)
                return;

            foreach (LaneResult result in results)
            {
                Lane lane = race.Lanes.FirstOrDefault(l => l.Number == result.Lane);
                if (lane == null || lane.Participant == null || result.Place < 1 || result.Place > race.PossibleRaceResults.Count)
                    continue;
                PossibleRaceResult row = race.PossibleRaceResults[result.Place - 1];
                row.CarNumber = lane.Participant.Number;
                row.ElapsedTime = result.ElapsedTime;
            }
        }
    }
}
