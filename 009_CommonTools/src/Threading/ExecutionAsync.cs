using System.ComponentModel;
using System.Threading;

namespace CommonTools.Threading
{
    /// <summary>
    /// Абстрактный класс для поддержки асинхронной работы через BackgroundWorker class
    /// </summary>
    public abstract class ExecutionAsync : IExecutionAsync
    {
        /// <summary>
        /// Абстрактный класс для поддержки асинхронной работы через BackgroundWorker class
        /// </summary>
        protected ExecutionAsync(int actionId, IActionNotification actionNotification)
        {
            this.actionId           = actionId;
            this.actionNotification = actionNotification;

            if(worker != null)
            {
                worker.WorkerSupportsCancellation = true;
            }
        }
        /// <summary>
        /// Если карточка внешнего модуля еще не начала загружаться, то
        /// обновить ActionNotification - если не обновить, то по финишу
        /// произойдет закрытие соединения и карточка может не получить
        /// сообщение о закрытии!
        /// </summary>
        public void UpdateActionNotification(IActionNotification notification)
        {
            if(!started)
            {
                actionNotification = notification;
            }
        }

        public virtual void Start()
        {
            // current culture selected in GUI
            /* Как вариант можно было бы запоминать исходный CurrentCulture
             * a потом устанавливать его в обработчиках он финиша */
            System.Globalization.CultureInfo cultureToLoad = Thread.CurrentThread.CurrentUICulture;

            if(worker == null)
            {
                worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
            }

            // если мы заново не создали worker (для разового выполнения начинания сразу дадим ошибку)
            // и его еще не стартовали
            if(worker != null && worker.IsBusy == false)
            {
                worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

                // флаг о том, что стартовали работу по внешнему модулю
                // if ture - то закрытие внешнего модуля по OnRunWorkerCompletedEvent
                started = true;

                finishWaiter.Reset();

                LanguageHelper.StartThread(worker);
            }
        }

        /// <summary>
        /// Делегат RunWorkerCompletedEventHandler который позволит загрузчику регитрировать 
        /// обработчик конца работы потока
        /// </summary>
        public event RunWorkerCompletedEventHandler OnRunWorkerCompletedEvent = null;

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // !!! ЕЩЕ РАЗ УСТАНОВИМ НЕОБХОДИМУЮ CULTURE ДЛЯ ПОТОКА !!!
            LanguageHelper.InitThread(e);

            Thread.CurrentThread.Name = this.ToString();

            if(ActionNotification != null)
            {
                ActionEventArgs eventArg = new ActionEventArgs(ActionId);
                ActionNotification.Started(this, eventArg);
            }

            DoWork(sender, e);
        }
        //-----------------------------------------------------------------------------        
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted(sender, e);

            started = false;

            // синхронизация для метода WaitFinishing()
            finishWaiter.Set();
        }

        private void InvokeOnRunWorkerCompletedEvent(RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompletedEventHandler handler = OnRunWorkerCompletedEvent;
            if(handler != null)
            {
                handler(this, e);
            }
        }
        public bool IsOnRunWorkerCompletedEventAssigned()
        {
            return OnRunWorkerCompletedEvent != null;
        }
        //---------------------------------------------------
        private DefaultExitCondition.EExitCode exitCode = DefaultExitCondition.EExitCode.EXIT_OK;        

        // для уведомлений о ходе выполнения
        private IActionNotification actionNotification = null;

        // id действия
        private int actionId = 0;

        private ManualResetEvent finishWaiter = new ManualResetEvent(false);

        private bool started = false;

        /// <summary>
        /// Wait finishing of  RunWorkerCompleted evene
        /// http://msdn.microsoft.com/en-us/library/system.threading.manualresetevent.waitone.aspx
        /// </summary>
        public void WaitFinishing()
        {
            WaitFinishing(0);
        }
        public void WaitFinishing(int timeout)
        {
            if(timeout > 0)
            {
                finishWaiter.WaitOne(timeout, false); 
            }
            else
            {
                finishWaiter.WaitOne();
            }
        }
        //------------------------------------------------------------------
        public virtual void Close()
        {
            if(worker != null)
            {
                worker.CancelAsync();
            }

            // Удачный компромисc - фоновая задаче начитается считывание первой строки
            // результата выполнения ER и мы избавимся от кошмарного глюка
            // когда ER закрывается, но результатов нет - Совпадает с EXIT_OK т.к. отмены запроса не произошло
            Thread.Sleep(10);

            // подождем пока выполняется worker
            // завершим ожидание после 30ти попыток
            for(int i=0; i < 30; i++)
            {
                if(worker != null && !worker.IsBusy)
                {
                    break;
                }
                Thread.Sleep(10);
            }
        }
        protected virtual void Close(RunWorkerCompletedEventArgs e)
        {
            if(worker != null)
            {
                worker.DoWork -= new DoWorkEventHandler(worker_DoWork);
                worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            }
            worker = null;

            if(ActionNotification != null)
            {
                ExecutionCompletedEventArgs arg = null;
                if(e != null)
                {
                    arg = new ExecutionCompletedEventArgs(ActionId, exitCode, e.Error, e.Cancelled);                    
                }
                else
                {
                    arg = new ExecutionCompletedEventArgs(ActionId, exitCode, null, false);
                }
                ActionNotification.Finished(this, arg);
            }
        }
        public abstract void DoWork(object sender, DoWorkEventArgs e);
        public virtual void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            InvokeOnRunWorkerCompletedEvent(e);
            Close(e);            
        }

        public bool IsActive
        {
            get
            {
                return worker != null ? worker.IsBusy : false;
            }
        }
        /// <summary>
        /// Отменить выполнения фоновой задачи
        /// </summary>
        public virtual void CancelAsync()
        {
            if(worker != null)
            {
                worker.CancelAsync();
            }
        }
        /// <summary>
        /// Есть проверка возможность запуска на выполнение
        /// </summary>
        public virtual bool CanExecute
        {
            get
            {
                return true;
            }
        }

        public virtual bool CanExecuteNext
        {
            get
            {
                return ExitCode == DefaultExitCondition.EExitCode.EXIT_OK;
            }
        }

        private BackgroundWorker worker = new BackgroundWorker();

        public bool CancellationPending
        {
            get
            {
                bool cancellationPending = false;

                if(worker != null)
                {
                    cancellationPending = worker.CancellationPending;
                }
                return cancellationPending;
            }
        }

        public DefaultExitCondition.EExitCode ExitCode
        {
            get
            {
                return exitCode;
            }
            protected set
            {
                exitCode = value;
            }
        }
        public IActionNotification ActionNotification
        {
            get
            {
                return actionNotification;
            }
            private set
            {
                actionNotification = value;
            }
        }
        public int ActionId
        {
            get
            {
                return actionId;
            }
        }
    }
}
