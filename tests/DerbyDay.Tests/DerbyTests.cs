/*
 * Exercises the derby library end to end: registering cars, building heats, entering finishing
 * orders, points, standings, winner and tie-breaker selection, saving and loading, the observer's
 * refresh events, and elapsed-time averages. The helpers build a derby of identical cars and enter
 * each race by car number, so the lowest-numbered car in a race finishes first; that makes every
 * outcome predictable, and the tests expect car 1 to win. Each heat is fully entered before the
 * next CreateHeat, since the library refuses a new heat while one is unfinished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DerbyDay.Library;
using Xunit;

namespace DerbyDay.Tests
{
    public class DerbyTests
    {
        /// <summary>
        /// EliminationPoints is set before any racing, because HeatsRunToAWinner shows that a later
        /// change is ignored once results exist. Cars are named Car0, Car1 and so on but numbered
        /// from 1, so Car0 is car 1.
        /// </summary>
        internal static Derby NewDerby(int cars, int eliminationPoints = 3)
        {
            Derby derby = new Derby();
            derby.EliminationPoints = eliminationPoints;
            for (int i = 0; i < cars; i++)
                derby.RegisterCar(new Car { Name = "Car" + i, Den = ScoutDen.Bear, Weight = 4.9 });
            return derby;
        }

        /// <summary>Enters a race with the lowest car number first, as ucRaceManager's Save does.</summary>
        internal static void RunByNumber(Race race)
        {
            // Empty lanes are skipped, and the occupied cars' numbers are passed in ascending
            // order, which EnterResults reads as finishing order: for cars 5, 2 and 7 the array is
            // {2, 5, 7}, so car 2 finishes first.
            race.EnterResults(race.Lanes.Where(l => l.Participant != null)
                .Select(l => l.Participant.Number).OrderBy(n => n).ToArray());
        }

        internal static void RunHeat(Heat heat)
        {
            foreach (Race race in heat.Races)
                RunByNumber(race);
        }

        [Fact]
        public void RegisterCarNumbersCarsInTurn()
        {
            // Numbers start at 1, and NextCarNumber is one past the last number issued.
            Derby derby = NewDerby(3);
            Assert.Equal(new[] { 1, 2, 3 }, derby.RegisteredCars.Select(c => c.Number));
            Assert.Equal(4, derby.NextCarNumber);
        }

        [Fact]
        public void SaveAndLoadKeepTheWholeDerby()
        {
            // Five cars on four lanes, a timed and completed first race, and non-default settings
            // give the round trip something in every field to lose.
            Derby derby = NewDerby(5);
            derby.PackNumber = 42;
            derby.RaceCoordinator = "Akela";
            derby.Date = new DateTime(2026, 5, 2, 9, 30, 0);
            derby.EliminationPoints = 2;
            derby.LaneCount = 4;
            derby.CreateHeat();
            // The first occupied lane is timed before the results go in, so a non-zero elapsed
            // time is written to the file.
            derby.Heats[0].Races[0].Lanes.First(l => l.Participant != null).ElapsedTime = 3.0125;
            RunByNumber(derby.Heats[0].Races[0]);
            // Each run uses a fresh temp file, and the finally block removes it even when an
            // assertion fails.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dby");
            try
            {
                derby.Save(path);
                Derby loaded = Derby.Load(path);

                Assert.Equal(42, loaded.PackNumber);
                Assert.Equal("Akela", loaded.RaceCoordinator);
                Assert.Equal(derby.Date, loaded.Date);
                Assert.Equal(2, loaded.EliminationPoints);
                Assert.Equal(4, loaded.LaneCount);
                Assert.Equal(6, loaded.NextCarNumber);
                Assert.Equal(derby.RegisteredCars.Select(c => (c.Number, c.Name, c.Den, c.Weight)),
                    loaded.RegisteredCars.Select(c => (c.Number, c.Name, c.Den, c.Weight)));
                // Flattens every lane of every race into one string of race number, completion
                // flag, lane number, car number (blank for an empty lane), place and time, so a
                // single comparison covers the whole heat layout.
                Func<Derby, IEnumerable<string>> lanes = d => d.Heats.SelectMany(h => h.Races).SelectMany(r =>
                    r.Lanes.Select(l => $"{r.Number}/{r.IsComplete}/{l.Number}/{l.Participant?.Number}/{l.Result}/{l.ElapsedTime}"));
                Assert.Single(loaded.Heats);
                Assert.Equal(lanes(derby), lanes(loaded));
                Assert.Equal(derby.Standings.Select(c => (c.Number, c.Points, c.RaceCount)),
                    loaded.Standings.Select(c => (c.Number, c.Points, c.RaceCount)));
            }
            finally
            {
                File.Delete(path);
            }
            // Once the file is gone, Load throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => Derby.Load(path));
        }

        [Fact]
        public void CreateHeatPutsEachCarInOneRaceAndPairsTheLast()
        {
            // Seven cars is an odd count, which checks that the last car is not left alone: every
            // race must be paired.
            Derby derby = NewDerby(7);
            derby.CreateHeat();
            Heat heat = derby.Heats[0];

            List<Car> raced = heat.Races.SelectMany(r => r.Lanes).Where(l => l.Participant != null).Select(l => l.Participant).ToList();
            Assert.Equal(derby.RegisteredCars.OrderBy(c => c.Number), raced.OrderBy(c => c.Number));
            Assert.All(heat.Races, r => Assert.True(r.IsPaired));
            // The new heat has no results yet, so a second CreateHeat is refused.
            Assert.Throws<InvalidOperationException>(() => derby.CreateHeat());
        }

        [Fact]
        public void EnterResultsSetsPlacesAndPoints()
        {
            Derby derby = NewDerby(3);
            derby.CreateHeat();
            Race race = derby.Heats[0].Races[0];

            // Car 99 is not in the race and car 2 appears twice; both inputs are rejected and
            // leave the race incomplete.
            Assert.Throws<ArgumentException>(() => race.EnterResults(new[] { 1, 99 }));
            Assert.Throws<ArgumentException>(() => race.EnterResults(new[] { 2, 2 }));
            Assert.False(race.IsComplete);

            // With finishing order 3, 1, 2, car 3 gets place 1 and 0 points, car 1 one point and
            // car 2 two points, so points equal place minus one.
            race.EnterResults(new[] { 3, 1, 2 });
            Assert.True(race.IsComplete);
            Assert.Equal(1, race.Lanes.Single(l => l.Participant.Number == 3).Result);
            Assert.Equal(new[] { 1, 2, 0 }, derby.RegisteredCars.Select(c => c.Points));

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dby");
            derby.Save(path);
            // ClearResults must undo both the lane places and the points the cars received.
            race.ClearResults();
            File.Delete(path);
            Assert.False(race.IsComplete);
            Assert.All(race.Lanes, l => Assert.Equal(0, l.Result));
            Assert.All(derby.RegisteredCars, c => Assert.Equal(0, c.Points));
        }

        [Fact]
        public void HeatsRunToAWinner()
        {
            // Car 1 always wins, so every other car eventually reaches 2 points.
            Derby derby = NewDerby(8, eliminationPoints: 2);
            derby.CreateHeat();
            RunByNumber(derby.Heats[0].Races[0]);
            // Once a race has results, the elimination threshold no longer changes.
            derby.EliminationPoints = 5;
            Assert.Equal(2, derby.EliminationPoints);
            foreach (Race race in derby.Heats[0].Races.Skip(1))
                RunByNumber(race);

            while (derby.Winner == null)
            {
                derby.CreateHeat();
                Heat heat = derby.Heats.Last();
                // Later heats draw only cars that are still below the threshold.
                Assert.All(heat.Races.SelectMany(r => r.Lanes).Where(l => l.Participant != null),
                    l => Assert.True(l.Participant.Points < 2));
                RunHeat(heat);
                // Fails the test instead of looping forever if no winner ever emerges.
                Assert.True(derby.Heats.Count < 10);
            }
            Assert.Equal(1, derby.Winner.Number);
            // Only the winner is left below the threshold.
            Assert.Single(derby.RegisteredCars, c => c.Points < 2);
        }

        [Fact]
        public void TieBehindTheWinnerGetsATieBreakerHeat()
        {
            // Heat 1: two races of two; the losers are out with one point each, and the winners
            // race heat 2 for first and second.
            Derby derby = NewDerby(4, eliminationPoints: 1);
            // In each race the lower number wins, so after this heat two cars have 1 point and two
            // have none.
            derby.CreateHeat();
            RunHeat(derby.Heats[0]);
            Car[] tied = derby.RegisteredCars.Where(c => c.Points == 1).OrderBy(c => c.Number).ToArray();
            Car second = derby.RegisteredCars.Single(c => c.Points == 0 && c.Number != 1);
            Assert.Null(derby.Winner);
            // No winner is known yet, so a tie-breaker cannot be built.
            Assert.Throws<InvalidOperationException>(() => derby.CreateTieBreakerHeat());
            derby.CreateHeat();
            RunHeat(derby.Heats[1]);

            Assert.Equal(1, derby.Winner.Number);
            // The standings put the winner first and the heat-2 loser second, with the two heat-1
            // losers after them in either order.
            Assert.Equal(new[] { derby.Winner, second }, derby.Standings.Take(2));
            Assert.Equal(tied, derby.Standings.Skip(2).OrderBy(c => c.Number));

            derby.CreateTieBreakerHeat();
            Heat tieBreaker = derby.Heats.Last();
            // The tie-breaker heat holds exactly the two tied cars.
            Assert.Equal(3, derby.Heats.Count);
            Assert.Equal(tied,
                tieBreaker.Races.SelectMany(r => r.Lanes).Where(l => l.Participant != null).Select(l => l.Participant).OrderBy(c => c.Number));

            // The tied cars have now raced a later heat than the winner, yet stay behind him.
            RunHeat(tieBreaker);
            // Car numbers decide the tie-breaker race, so the lower-numbered tied car ends third.
            Assert.Equal(new[] { derby.Winner, second, tied[0], tied[1] }, derby.Standings);
        }

        [Fact]
        public void NoTieBehindTheWinnerThrows()
        {
            Derby derby = NewDerby(3, eliminationPoints: 1);
            derby.CreateHeat();
            RunHeat(derby.Heats[0]);
            // With three cars, one heat already leaves car 1 as the winner and no tie behind him.
            Assert.Equal(1, derby.Winner.Number);
            Assert.Throws<InvalidOperationException>(() => derby.CreateTieBreakerHeat());
        }

        [Fact]
        public void ObserverFollowsTheRacing()
        {
            Derby derby = NewDerby(4, eliminationPoints: 1);
            derby.CreateHeat();
            // The observer is attached after the heat is built, so it records only the events from
            // OnHeatStarted onward.
            DerbyObserver observer = new DerbyObserver(derby);
            List<DerbyObserverRefreshType> seen = new List<DerbyObserverRefreshType>();
            observer.RefreshRequired += (s, e) => seen.Add(e.RefershType);

            derby.OnHeatStarted();
            RunByNumber(derby.Heats[0].Races[0]);
            // After the first race is entered, CurrentRace moves on to the next race of the heat.
            Assert.Same(derby.Heats[0].Races[1], observer.CurrentRace);
            RunByNumber(derby.Heats[0].Races[1]);
            derby.OnDerbyCompleted();
            // Two races and a completed heat yield exactly one Race event, between HeatStart and
            // HeatComplete.
            Assert.Equal(new[] { DerbyObserverRefreshType.HeatStart, DerbyObserverRefreshType.Race, DerbyObserverRefreshType.HeatComplete }, seen);

            derby.CreateHeat();
            derby.OnHeatStarted();
            RunHeat(derby.Heats[1]);
            derby.OnDerbyCompleted();
            // With one car left below the threshold, completing the second heat reports Winner
            // last.
            Assert.Equal(DerbyObserverRefreshType.Winner, seen.Last());
        }

        [Fact]
        public void AverageElapsedTimeCountsOnlyTimedLanes()
        {
            Derby derby = NewDerby(2);
            Car car = derby.RegisteredCars[0];
            derby.CreateHeat();
            // Only this car's lane in the first heat is timed; every other lane keeps no time.
            derby.Heats[0].LookupLane(car).ElapsedTime = 3.5;
            RunHeat(derby.Heats[0]);
            derby.CreateHeat();
            RunHeat(derby.Heats[1]);

            // Averaging over both heats would give 1.75, so 3.5 shows that untimed lanes are left
            // out; the check is to 6 decimal places.
            Assert.Equal(3.5, car.AverageElapsedTime, 6);
            // A car that was never timed averages 0.
            Assert.Equal(0, derby.RegisteredCars[1].AverageElapsedTime);
        }
    }
}
