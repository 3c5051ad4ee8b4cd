using System.Threading;

namespace Act46ApplicationLib.UiRequest {
    public interface IBusyDialogController {
        string             StatusText { get; set; }
        double             PctComplete { get; set; }
        bool               CanCancel { get; set; }
        CancellationToken  CancellationToken { get; }
        void               Close();
    }
}
