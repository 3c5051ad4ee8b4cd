/*
 * Delegate types for events about errors, data sent or received, answers and finished states. Each
 * takes the sender and event data of the type it names.
 */
using System;

namespace CommonTools.CommonHandlers
{
    public delegate void OnErrorHandler(object sender, ErrorEventArgs arg);

    public delegate void OnDataRecievedHandler(object sender, ObjEventArgs arg);

    public delegate void OnDataSendHandler(object sender, ObjEventArgs arg);

    public delegate void OnAnswerReceived(object sender, IntEventArgs arg);

    public delegate void OnOkDataRecievedHandler(object sender, EventArgs arg);

    public delegate void OnStateFinishedHandler(object sender, IntEventArgs arg);
}
