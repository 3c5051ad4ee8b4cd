/*
 * Marks a window class with the view-model type it shows and whether it opens modally, for
 * DefaultWindowManager to map.
 */
using System;

namespace Act46WpfApplication.Managers.WindowManagement
{
    public class AssignViewModelAttribute : Attribute
    {
        public Type ViewModel { get; private set; }

        public bool ShowWindowModal { get; set; }

        public AssignViewModelAttribute(Type viewModel_, bool showWindowModal_)
        {
            ViewModel = viewModel_;
            ShowWindowModal = showWindowModal_;
        }
    }
}
