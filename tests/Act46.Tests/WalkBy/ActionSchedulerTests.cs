using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using ACT46Lib.Utilities;
using Xunit;

namespace Act46.Tests.WalkBy
{
    public class ActionSchedulerTests
    {
        [Fact]
        public void JobsRunInTurnAfterTheStartDelay()
        {
            var runs = new BlockingCollection<string>();
            var scheduler = new ActionScheduler();
            scheduler.AddJob(TimeSpan.FromMilliseconds(50), () => runs.Add("S"));
            scheduler.AddJob(TimeSpan.FromMilliseconds(50), () => runs.Add("C"));
            var watch = Stopwatch.StartNew();
            scheduler.Start(TimeSpan.FromMilliseconds(300));

            string run;
            Assert.True(runs.TryTake(out run, 5000));
            Assert.InRange(watch.ElapsedMilliseconds, 250, 3000);
            var order = run;
            for (var i = 0; i < 4 && runs.TryTake(out run, 5000); i++)
                order += run;
            scheduler.Stop();

            Assert.Equal("SCSCS", order);
        }

        [Fact]
        public void PausedSchedulerGoesOnAtResumeOrAfterThePauseLimit()
        {
            var runs = new BlockingCollection<int>();
            var scheduler = new ActionScheduler { PauseAfterEachJob = true, PauseTimeLimit = TimeSpan.FromMilliseconds(1500) };
            scheduler.AddJob(TimeSpan.Zero, () => runs.Add(1));
            scheduler.AddJob(TimeSpan.Zero, () => runs.Add(2));
            scheduler.Start();

            int run;
            Assert.True(runs.TryTake(out run, 5000));
            Assert.Equal(1, run);
            Assert.False(runs.TryTake(out run, 500));       // waits for the resume
            scheduler.Resume();
            Assert.True(runs.TryTake(out run, 2000));
            Assert.Equal(2, run);
            var watch = Stopwatch.StartNew();
            Assert.True(runs.TryTake(out run, 5000));       // no resume: the limit
            Assert.Equal(1, run);
            Assert.InRange(watch.ElapsedMilliseconds, 1200, 3000);
            scheduler.Stop();
        }
    }
}
