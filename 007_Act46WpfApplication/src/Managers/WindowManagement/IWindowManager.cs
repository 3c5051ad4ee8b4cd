/*
 * Creates windows from view models, or registers existing ones and sets their owner from an
 * optional parent view model.
 */
using System.Windows;

namespace Act46WpfApplication.Managers.WindowManagement
{
    public interface IWindowManager
    {
        void CreateWindow(object viewModel_, object parentViewModel_=null);

        void RegisterWindow(Window window_, object parentViewModel_ = null);

        void SetOwner(Window window_, object parentViewModel_);
    }
}
