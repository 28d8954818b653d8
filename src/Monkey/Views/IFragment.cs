namespace Monkey.Views
{
    /// <summary>
    /// One page of a BaseView.
    /// </summary>
    public interface IFragment
    {
        void Display();
        void Close();
        void UIUpdate();
    }
}
