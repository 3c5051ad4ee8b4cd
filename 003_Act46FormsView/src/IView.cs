namespace Act46FormsView
{
    public interface IView
    {
    }
}
