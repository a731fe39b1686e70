// Stand-in for AForge.Video (not served here): the frame event of a video source that
// QRCodeCameraDialog listens to.
using System;
using System.Drawing;

namespace AForge.Video;

public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

public class NewFrameEventArgs : EventArgs
{
    public NewFrameEventArgs(Bitmap frame)
    {
        Frame = frame;
    }

    public Bitmap Frame { get; }
}
