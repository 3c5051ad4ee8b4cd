namespace CommonTools
{
    /// <summary>
    /// Когда класс singleton реализует дополнительный интерфейс ISingletonInit
    /// то его метод InitInstance вызывается вслед за созданием экземпляра.
    /// Это позволяет выполнить инициализацию, которую нельзя выполнить в конструкторе.
    /// </summary>
    public interface ISingletonInit
    {
        void InitInstance();
    }
}
