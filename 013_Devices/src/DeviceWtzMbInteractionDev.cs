/*
 * Drives a blocking request cycle built from the inherited ReqUd1, SndUdAps, ReqUd2 and SndNke
 * steps, each returning a Condition that decides the next step. Between steps Run calls
 * DoBreakCheck, which turns a break requested through BreakAsync into a BreakException. The helper
 * states for the DFC checks, the ACD check and reinit counting share the protocol and state data
 * passed to the constructor. A failed first request goes through ReInit, and the whole cycle
 * repeats as long as every step reports DefDataOk.
 */
using System;
using System.Threading;
using StateMaschine;
using MBusInteractionLib;
using Communications.Common;

namespace Devices
{
    public class DeviceWtzMbInteractionDev : DeviceWtzMbInteractionMbus
    {
        readonly DfcBitCheckState dfcCheckAfterReqUd1 = null;
        readonly DfcBitCheckState dfcCheckAfterReqUd2 = null;
        readonly AcdBitCheckState acdCheck = null;
        readonly ReinitCounterState incrementCounterState = null;
        State breakAllowedState = new BreakState();
                
        /// <summary>
        /// F(x) 1.8, p.56 (43)
        /// </summary>
        public DeviceWtzMbInteractionDev(MbusStateData stateData,
                                         ProtocolAsyncBase protocol) :
            base(stateData, protocol)
        {
            dfcCheckAfterReqUd1 = new DfcBitCheckState(protocol, stateData);
            dfcCheckAfterReqUd2 = new DfcBitCheckState(protocol, stateData);
            acdCheck = new AcdBitCheckState(protocol, stateData);
            
            incrementCounterState = new ReinitCounterState(protocol, stateData);
        }

        /// <summary>
        /// Counts a reinit attempt, then either sends SndNke and returns its condition, which lets
        /// Run retry ReqUd1 when that is DefDataOk, or returns DefDataNotOk once the counter
        /// state's expression is false, which ends Run with 1.
        /// </summary>
        Condition ReInit()
        {
            Condition res = null;
            DoIncrementCounterState();
            if (incrementCounterState.IfExpression())
                res = SndNke();
            else
                res = MbusCondition.DefDataNotOk;

            return res;
        }

        public override void BreakAsync()
        {
            breakAllowedState.BreakAsync();
        }
        /// <summary>
        /// Runs the break state through one full enter, do and exit pass and throws BreakException
        /// when it exits with DefExitOnBreak; Run catches that and returns 9.
        /// </summary>
        void DoBreakCheck()
        {
            breakAllowedState.OnEnterState(null);
            breakAllowedState.OnDoState(null);
            breakAllowedState.OnExitState(null);
            if (breakAllowedState.ExitCondition == Condition.DefExitOnBreak)
                throw new BreakException();
        }
        static void DoDfcCheck(DfcBitCheckState state)
        {
            DeviceWtzMbInteractionStep.RunState(state);           
        }
        void DoIncrementCounterState()
        {
            DeviceWtzMbInteractionStep.RunState(incrementCounterState);
        }


        //Hauptmethode mit der gearbeitet wird

        public override int Run()
        {
            int res = -1;
            Condition cond = null;
            try
            {
                do
                {
                    do
                    {
                        // Polls ReqUd1 while it reports DefWaitData, yielding the thread with
                        // Sleep(0) on each pass.
                        do
                        {
                            cond = ReqUd1();

                            Thread.Sleep(0);
                            DoBreakCheck();
                        }
                        while (cond == MbusCondition.DefWaitData);
                        if (cond == MbusCondition.DefDataOk)
                        {
                            DoBreakCheck();
                            DoDfcCheck(dfcCheckAfterReqUd1);
                            DoBreakCheck();
                            break;
                        }
                        else
                        {
                            DoBreakCheck();
                            // On any other result ReInit decides: DefDataOk repeats ReqUd1,
                            // anything else leaves both loops.
                            cond = ReInit();
                            DoBreakCheck();
                        }
                    }
                    while (cond == MbusCondition.DefDataOk);
                    if (cond == MbusCondition.DefDataOk)
                    {
                        cond = SndUdAps();
                        if (cond == MbusCondition.DefDataOk)
                        {
                            // ReqUd2 repeats while it succeeds and acdCheck's expression holds;
                            // each good answer runs the second DFC check first.
                            do
                            {
                                cond = ReqUd2();                            
                                DoBreakCheck();
                                if (cond == MbusCondition.DefDataOk)
                                    DoDfcCheck(dfcCheckAfterReqUd2);
                                DoBreakCheck();
                            }
                            while (cond == MbusCondition.DefDataOk && acdCheck.IfExpression());

                            if (cond == MbusCondition.DefDataOk)
                                cond = SndNke();
                        }
                    }

                    DoBreakCheck();
                }
                while (cond == MbusCondition.DefDataOk);
                // Mapping: DefDataNotOk gives 1, a break gives 9, and any other exception or
                // condition gives -1.
                if (cond == MbusCondition.DefDataOk)
                    res = 0;
                else if (cond == MbusCondition.DefDataNotOk)
                    res = 1;
            }
            catch (BreakException)
            {
                res = 9;
            }
            catch (Exception)
            {
                res = -1;
            }

            return res;
        }        
    }
}
