namespace Act46FormsModel.BusinessObjects
{
    public interface IDisplayData
    {
        global::BusinessObjects.DisplayData GetDisplayData(int objectId, string geraetenummer);

        int GetDatenCount();
    }
}
