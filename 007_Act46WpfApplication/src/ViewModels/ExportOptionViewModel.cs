using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Act46ApplicationLib.Settings;

namespace Act46WpfApplication.ViewModels
{
    /// <summary>
    /// Viewmodel class to display colored exportoptions in the exportsettings window.
    /// </summary>
    [Serializable]
    public class ExportOptionViewModel
    {
        public ExportOptionViewModel(string displayName_, ExportOptions exportoption_, params Brush[] colors_)
        {
            DislpayText = displayName_;
            ExportOption = exportoption_;

            if (colors_ != null)
                this.ExportOptionsColorIdentifiers = colors_.ToList();
        }

        /// <summary>
        /// Name of the exportoption
        /// </summary>
        public string DislpayText { get; private set; }

        /// <summary>
        /// Description of the exportoption(not in use)
        /// </summary>
        public string DescriptionText { get; set; }
        /// <summary>
        /// Actual exportoption
        /// </summary>
        public ExportOptions ExportOption { get; private set; }
        /// <summary>
        /// List of colors indicating wich requirments are needed for the exportoption
        /// </summary>
        public List<Brush> ExportOptionsColorIdentifiers { get; private set; }

        public override string ToString()
        {
            return DislpayText;
        }
    }
}
