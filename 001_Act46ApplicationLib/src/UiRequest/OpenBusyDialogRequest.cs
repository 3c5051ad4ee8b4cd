/*
 * OpenBusyDialog fills Title, CanCancel and CancelButtonText, sends the request, then returns
 * whatever Controller the request handler left in it, or null if none.
 */
namespace Act46ApplicationLib.UiRequest {
    public class OpenBusyDialogRequest {
        public string                 Title  { get; set; }
        public IBusyDialogController  Controller { get; set; }
        public bool                   CanCancel  { get; set; }
        public string                 CancelButtonText { get; set; }
        public double                 PctComplete { get; set; }

        public OpenBusyDialogRequest() {}
    }
}
