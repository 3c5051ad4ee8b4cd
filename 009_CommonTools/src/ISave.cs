namespace CommonTools
{
    /// <summary>
    /// Интерфейс сохранения изменений
    /// </summary>
    public interface ISave
    {
        // сохранить изменения
        int        Save();
    }
}
