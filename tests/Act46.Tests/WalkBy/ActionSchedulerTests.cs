/*
 * Checks that ActionScheduler with PauseAfterEachJob holds after every job until Resume is called,
 * or goes on by itself once PauseTimeLimit has passed. Two zero-delay jobs push 1 and 2 into a
 * BlockingCollection, and timed TryTake calls read them back, so the timing of each read shows
 * whether the scheduler paused.
 */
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
            // After job 2 the scheduler comes round to job 1 again; with the 1500 ms limit the
            // wait is checked loosely, between 1200 and 3000 ms.
            Assert.True(runs.TryTake(out run, 5000));       // no resume: the limit
            Assert.Equal(1, run);
            Assert.InRange(watch.ElapsedMilliseconds, 1200, 3000);
            scheduler.Stop();
        }
    }
}
