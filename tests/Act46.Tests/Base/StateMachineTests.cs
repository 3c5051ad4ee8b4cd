/*
 * Runs StateMachine instances on their own thread and checks the exit code they finish with. One
 * test chains two states through a transition. The other breaks a state while it is still running.
 */
using System.Collections.Generic;
using System.Threading;
using StateMaschine;
using Xunit;

namespace Act46.Tests.Base
{
    public class StateMachineTests
    {
        /// <summary>
        /// Records its Id when run. The lock guards the list, which the machine's thread fills and
        /// the test thread reads afterwards.
        /// </summary>
        class StepState : State
        {
            readonly List<int> visited;

            public StepState(int id, List<int> visited)
                : base(id)
            {
                this.visited = visited;
            }

            public override void OnDoState(Condition condition)
            {
                lock (visited)
                {
                    visited.Add(Id);
                }
            }
        }

        /// a break state that waits to be broken, as a readout waits for data
        class WaitingState : BreakState
        {
            /// <summary>
            /// Set on entry, so the test calls BreakAsync only once OnDoState is known to be
            /// running.
            /// </summary>
            public readonly ManualResetEvent Entered = new ManualResetEvent(false);

            public override void OnDoState(Condition condition)
            {
                Entered.Set();
                // Polls CancellationPending every 10 ms and stops after 500 rounds, about 5
                // seconds, so a break that never arrives cannot hang the test.
                for (int i = 0; !CancellationPending && i < 500; i++)
                {
                    Thread.Sleep(10);
                }
            }
        }

        [Fact]
        public void Run_FromStartStateToExit_GivesExitCode()
        {
            List<int> visited = new List<int>();
            StepState first = new StepState(100, visited);
            StepState second = new StepState(101, visited);
            // first leaves with DefGotoNextStep, which its transition maps to second; second's
            // exit condition then ends the machine with EXIT_USER2.
            first.ExitCondition = Condition.DefGotoNextStep;
            first.AddTransition(Condition.DefGotoNextStep, second);
            second.ExitCondition = new DefaultExitCondition(DefaultExitCondition.EXIT_USER2);
            int finishedCode = int.MinValue;

            StateMachine machine = new StateMachine("test", first, null);
            machine.OnFinished += (sender, e) => finishedCode = e.IntData;
            machine.Start();
            machine.WaitFinish(5000);

            Assert.Equal(new[] { 100, 101 }, visited);
            Assert.Equal(DefaultExitCondition.EXIT_USER2, machine.ExitCode);
            Assert.Equal(DefaultExitCondition.EXIT_USER2, finishedCode);
            Assert.True(machine.Valid);
        }

        [Fact]
        public void BreakAsync_EndsRunningStateWithExitOnBreak()
        {
            WaitingState waiting = new WaitingState();
            waiting.ExitCondition = Condition.DefExitOk;

            StateMachine machine = new StateMachine("test", waiting, null);
            machine.Start();
            Assert.True(waiting.Entered.WaitOne(5000));
            machine.BreakAsync();
            machine.WaitFinish(5000);

            // The break wins over the state's DefExitOk, so the exit code is ExitOnBreak.
            Assert.Equal((int)Condition.DefExitCode.ExitOnBreak, machine.ExitCode);
        }
    }
}
