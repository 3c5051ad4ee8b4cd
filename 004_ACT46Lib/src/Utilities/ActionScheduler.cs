/*
 * Runs a list of jobs in turn, round robin, on one long-running task until Stop is called. After
 * each job it can pause until Resume is called or PauseTimeLimit expires, then waits that job's
 * Duration before the next job. The task's continuation disposes and clears the token source and
 * event, which lets Start be called again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ACT46Lib.Utilities
{
	class ActionScheduler
	{
		private CancellationTokenSource _cancellationTokenSource;
		private readonly List<Job> _jobs = new List<Job>();
		private TimeSpan _startAfter;
		private ManualResetEventSlim _continue;
		/// <summary>
		/// A value of -1 ms makes the pause wait without a time limit.
		/// </summary>
		public static readonly TimeSpan InfiniteTimeout = new TimeSpan(0, 0, 0, 0, -1);

		private struct Job
		{
			private readonly TimeSpan _duration;
			private readonly Action _action;

			public Job(TimeSpan duration_, Action action_)
			{
				_duration = duration_;
				_action = action_;
			}

			public TimeSpan Duration
			{
				get { return _duration; }
			}

			public Action Action
			{
				get { return _action; }
			}
		}

		public ActionScheduler()
		{
			PauseTimeLimit = InfiniteTimeout;
		}

		public void AddJob(TimeSpan duration_, Action action_)
		{
			if (action_ == null)
			{
				throw new ArgumentNullException("action_");
			}

			_jobs.Add(new Job(duration_, action_));
		}

		public void Start()
		{
			Start(TimeSpan.Zero);
		}

		public void Start(TimeSpan startAfter_)
		{
			if (_cancellationTokenSource != null)
			{
				// A non-null token source means a task is running or has not yet been cleaned up
				// by its continuation.
				throw new InvalidOperationException("Scheduler is already running.");
			}

			_startAfter = startAfter_;
			_cancellationTokenSource = new CancellationTokenSource();
			_continue = new ManualResetEventSlim(false);

			// The continuation runs however the task ends (completed, cancelled or faulted), so
			// the cleanup always happens.
			Task.Factory.StartNew(SchedulerTask, TaskCreationOptions.LongRunning).ContinueWith(task_ =>
			{
				var cancellationTokenSource = _cancellationTokenSource;
				if (cancellationTokenSource != null)
				{
					cancellationTokenSource.Dispose();
				}
				var resetEventSlim = _continue;
				if (resetEventSlim != null)
				{
					resetEventSlim.Dispose();
				}
				_cancellationTokenSource = null;
				_continue = null;
			});
		}

		private void SchedulerTask()
		{
			// break before we get our first wakeup call
			// no need to catch the task cancellation, because TaskContinuationOptions.OnlyOnRanToCompletion is not set
			Task.Delay(_startAfter, _cancellationTokenSource.Token).Wait();

			// The index wraps with modulo. Example: with two jobs, i runs 0, 1, 0, 1 and so on.
			for (int i = 0; !_cancellationTokenSource.IsCancellationRequested; i = (i + 1) % _jobs.Count)
			{
				var job = _jobs[i];
				// The event is reset before the job runs, so a Resume that arrives while the job
				// is still running is kept, and an older Set cannot skip this pause.
				_continue.Reset();
				job.Action();
				if (PauseAfterEachJob)
				{
					// Cancellation during the pause or the delay throws, which ends the loop; an
					// exception from a job ends it the same way.
					_continue.Wait(PauseTimeLimit, _cancellationTokenSource.Token);
				}
				Task.Delay(job.Duration, _cancellationTokenSource.Token).Wait();
			}
		}

		public void Stop()
		{
			var cancellationTokenSource = _cancellationTokenSource;
			if (cancellationTokenSource != null)
			{
				try
				{
					cancellationTokenSource.Cancel();
				}
				catch (ObjectDisposedException)
				{
					// the scheduler task has already finished
				}
			}
		}

		public void Resume()
		{
			// Does nothing when the scheduler is not running.
			var resetEventSlim = _continue;
			if (resetEventSlim != null)
			{
				resetEventSlim.Set();
			}
		}

		public bool PauseAfterEachJob { get; set; }

		public TimeSpan PauseTimeLimit { get; set; }
	}
}
