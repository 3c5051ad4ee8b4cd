using System;

namespace CommonTools
{
    /// <summary>
    /// Интерфейс загрузки данных индикаторного отчета 
    /// обновление (add/remove) строк отчета
    /// </summary>
    public interface ILoad
    {
        void            InitLoad(int loadType, int reportId);        
        // следующая строка
        object          Load();
        //сброс курсора в начало данных
        void            CloseLoad();
        event System.EventHandler<System.EventArgs> OnLoadRow;
        // текущая строка
        object          Current { get; }
    }
}
