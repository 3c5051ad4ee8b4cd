using System.Collections.Generic;
using System.Linq;
using MBusInteractionLib;
using MbusLib;
using System.Collections;
namespace MBusInteractionLib
{
    /// <summary>
    /// Base class instance of one step of the test sequence to get the interaction
    /// data and answers without serialisation to/from file system
    /// "An activity" to be read via serializaion or to be set by the caller
    /// </summary>
    public abstract class TestStep
    {
        /// <summary>
        /// one answer can be set by the test sequence
        /// </summary>
        protected KeyValuePair<int, MbusRWItemBase> answer;

        /// <summary>
        /// derived classes implement master or client reply
        /// </summary>
        public abstract bool MasterData { get; }

        /// <summary>
        /// get the contained answer
        /// assumption : the answer must be tested before
        /// </summary>
        public KeyValuePair<int,MbusRWItemBase> Answer 
            {
             get{return answer;}
             }
    }

    
    /// <summary>
    /// holds a slave answer and the test step properties
    /// </summary>
    class SlaveAnswer : TestStep
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="masterCommand">master reference byte command</param>
        /// <param name="clientAnswer">corresponding client answer </param>
        public SlaveAnswer(
                            int masterCommand, 
                            MbusRWItemBase clientAnswer) 
            {
            answer = new KeyValuePair<int,MbusRWItemBase> ((masterCommand & 0xFF), clientAnswer);
            }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="answer">master answer type with the correspond slave answer instance</param>
        public SlaveAnswer(KeyValuePair<int, MbusRWItemBase> answer)
            {
                this.answer = answer;
            }
        
        /// <summary>
        /// get the flag whether the item is a master or slave answer
        /// </summary>
        public override bool MasterData
        {
            get { return false; }
        }

        public override string ToString()
        {
            return answer.Value.ToString();
        }
       
    }


    /// <summary>
    /// test sequence, FIFO in any case
    /// data can be filled with 3 different ways : from serial, by caller or via file serialization
    /// </summary>
    public class ScenarioSequence
        {

        /// <summary>
        /// internal test holding data
        /// </summary>
        private Queue<TestStep> sequence = null;
        /// <summary>
        /// ctor
        /// </summary>
        public ScenarioSequence()
            {
            sequence = new Queue<TestStep>();
            }

        /// <summary>
        /// preloded ctor
        /// </summary>
        /// <param name="sequence">TestStemps FIFO with its answers</param>
        public ScenarioSequence(Queue<TestStep> sequence)
            {
            this.sequence = sequence;
            }
        /// <summary>
        /// Adds a test step with inserts the order by order
        /// </summary>
        /// <param name="step">TestStemp, derived class</param>
        public void Add(TestStep step)
            {
            sequence.Enqueue(step);
            }

        /// <summary>
        /// overload Add to use raw data instead of the TestStep  class
        /// </summary>
        /// <param name="masterCommand"></param>
        /// <param name="clientAnswer"></param>
        public void Add(int masterCommand, MbusRWItemBase clientAnswer)
            {
                AddClientAnswer(masterCommand, clientAnswer);
            }

        /// <summary>
        /// test purpose
        /// </summary>
        /// <param name="masterCommand"></param>
        /// <param name="clientAnswer"></param>
        public void AddClientAnswer(int masterCommand, MbusRWItemBase clientAnswer)
            {
                SlaveAnswer answer = new SlaveAnswer(masterCommand, clientAnswer);
                sequence.Enqueue(answer);
            }

        /// <summary>
        /// get item without remove it
        /// </summary>
        /// <returns></returns>
        public TestStep GetForTest()
            {
            TestStep ret = sequence.Peek();
            return ret;
            }

        /// <summary>
        /// get the first item in the queue and removes it
        /// </summary>
        /// <returns></returns>
        public TestStep Get()
            {
            TestStep ret = null;
            if (sequence.Count > 0)
                {
                ret = sequence.Dequeue();
                }
            return ret;
            }

        /// <summary>
        /// get the number of actual testing data
        /// </summary>
        public int Count
            {
            get { return sequence.Count; }
            }
        }

}
