// Stand-in for AForge.Video.DirectShow (not served here): the webcam types QRCodeCameraDialog uses.
// There is no DirectShow and no camera here, so the device list is empty and a device offers no
// capabilities and delivers no frames.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using AForge.Video;

namespace AForge.Video.DirectShow;

public static class FilterCategory
{
    public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
}

public class FilterInfo
{
    public FilterInfo(string name, string monikerString)
    {
        Name = name;
        MonikerString = monikerString;
    }

    public string Name { get; }

    public string MonikerString { get; }
}

/// <summary>
/// The devices of one category; none are found without DirectShow.
/// </summary>
public class FilterInfoCollection : ReadOnlyCollection<FilterInfo>
{
    public FilterInfoCollection(Guid category)
        : base(new FilterInfo[0])
    {
    }
}

public class VideoCapabilities
{
    public Size FrameSize { get; set; }

    public int AverageFrameRate { get; set; }
}

public class VideoCaptureDevice
{
    /// <summary>
    /// No device can be opened here; the moniker names one that a FilterInfoCollection listed.
    /// </summary>
    public VideoCaptureDevice(string deviceMoniker)
    {
    }

    public event NewFrameEventHandler NewFrame;

    public VideoCapabilities[] VideoCapabilities { get; } = new VideoCapabilities[0];

    public VideoCapabilities VideoResolution { get; set; }

    public bool IsRunning { get; private set; }

    public void Start()
    {
        IsRunning = true;
    }

    public void SignalToStop()
    {
        IsRunning = false;
    }

    public void WaitForStop()
    {
        IsRunning = false;
    }
}
