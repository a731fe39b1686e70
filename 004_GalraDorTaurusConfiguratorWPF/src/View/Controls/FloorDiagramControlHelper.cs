/*
 * Extension helpers that set up a Syncfusion SfDiagram for the floor view and build its links and
 * quick commands. One pair of methods turns off built-in editing commands by name and swallows
 * input while Ctrl or Shift is held. Node IDs combine a per-kind prefix with the device ID, so
 * network and child devices with the same number stay distinct. The Create*Link methods build a
 * link subtype and pass it through _InitializeLink, which applies the shared ends, ports,
 * constraints, straight segment and read-only label.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using GalraDor.TaurusConfigurator.Data.ViewModels;

using CommunityToolkit.Mvvm.ComponentModel;
using Syncfusion.UI.Xaml.Diagram;
using Syncfusion.UI.Xaml.Diagram.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls;

internal static class FloorDiagramControlHelper
{
    internal const AnnotationConstraints DEFAULT_ANNOTATION_CONSTRAINTS = (AnnotationConstraints)131312;

    internal const ConnectorConstraints DEFAULT_CONNECTOR_CONSTRAINTS = (ConnectorConstraints)7392132150;

    internal static void DisableDefaultInteractionCommands(this SfDiagram diagram)
    {
        // Command names that are absent from the manager simply match nothing in the queries
        // below.
        diagram.Constraints = (GraphConstraints)1833375;

        // Matches are collected into a list first, because the queries are lazy and read Commands.
        // They must be fully enumerated before the collection is changed by the removal loop.
        List<IGestureCommand> commandsToBeRemoved = [];

        var cutCopyPasteCommandSubset = from c in diagram.CommandManager.Commands where c.Name == "Cut" || c.Name == "Copy" || c.Name == "Paste" select c;
        commandsToBeRemoved.AddRange(cutCopyPasteCommandSubset);

        var duplicateCommandSubset = from c in diagram.CommandManager.Commands where c.Name == "Duplicate" select c;
        commandsToBeRemoved.AddRange(duplicateCommandSubset);

        var undoRedoCommandSubset = from c in diagram.CommandManager.Commands where c.Name == "Undo" || c.Name == "Redo" select c;
        commandsToBeRemoved.AddRange(undoRedoCommandSubset);

        var selectCommandSubset = from c in diagram.CommandManager.Commands where c.Name == "SelectAll" || c.Name == "SelectFocusedItem" || c.Name == "FocusToNextItem" || c.Name == "FocusToPreviousItem" select c;
        commandsToBeRemoved.AddRange(selectCommandSubset);

        var groupCommandSubset = from c in diagram.CommandManager.Commands where c.Name == "Group" || c.Name == "UnGroup" select c;
        commandsToBeRemoved.AddRange(groupCommandSubset);

        var zOrderCommandSubset = from c in diagram.CommandManager.Commands where c.Name == "SendToBack" || c.Name == "SendBackward" || c.Name == "BringToFront" || c.Name == "BringForward" select c;
        commandsToBeRemoved.AddRange(zOrderCommandSubset);

        foreach (var command in commandsToBeRemoved)
        {
            diagram.CommandManager.Commands.Remove(command);
        }
    }

    /// <summary>
    /// Each call adds a new pair of anonymous handlers, which cannot be detached later.
    /// </summary>
    internal static void DisableDragOnModifierKeysPressed(this SfDiagram diagram)
    {
        diagram.Tool = Tool.SingleSelect;

        // Marking Ctrl and Shift key-downs handled keeps them from reaching the diagram; all other
        // keys pass through.
        diagram.PreviewKeyDown += (s, e) =>
        {
            switch (e.Key)
            {
                case Key.LeftCtrl:
                case Key.LeftShift:
                case Key.RightCtrl:
                case Key.RightShift:
                    e.Handled = true;
                    break;
            }
        };

        // The modifier state is checked on every move, so a drag is suppressed for as long as
        // either modifier is held.
        diagram.PreviewMouseMove += (s, e) =>
        {
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                e.Handled = true;
            }
        };
    }

    /// <summary>
    /// For example, device 7 gives "ND_7" here and "CD_7" as a child node, so the two kinds never
    /// share an ID.
    /// </summary>
    internal static string GetNetworkDeviceNodeID(int deviceID) => $"ND_{deviceID}";

    internal static string GetChildDeviceNodeID(int deviceID) => $"CD_{deviceID}";

    /// <summary>
    /// Dispatches on the runtime type; any other DeviceViewModel subtype throws ArgumentException
    /// with a localized message.
    /// </summary>
    internal static string GetNodeID(this DeviceViewModel device)
    {
        if (device is NetworkDeviceViewModel networkDeviceViewModel)
            return networkDeviceViewModel.GetNodeID();
        else if (device is ChildDeviceViewModel childDeviceViewModel)
            return childDeviceViewModel.GetNodeID();
        else
            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid device"));
    }

    internal static string GetNodeID(this NetworkDeviceViewModel device) => GetNetworkDeviceNodeID(device.NetworkDeviceID);

    internal static string GetNodeID(this ChildDeviceViewModel device) => GetChildDeviceNodeID(device.ChildDeviceID);

    /// <summary>
    /// Port IDs are set equal to the node IDs, so each end attaches to the port carrying its node's
    /// ID. Null decorators leave both ends without arrowheads, and each end gets a padding of 2.
    /// The link gets one straight segment and a single read-only annotation.
    /// </summary>
    internal static void _InitializeLink(LinkViewModel linkVM, string sourceNodeID, string targetNodeID)
    {
        linkVM.SourceNodeID = sourceNodeID;
        linkVM.SourceDecorator = null;
        linkVM.SourcePadding = 2;
        linkVM.SourcePortID = sourceNodeID;
        linkVM.TargetNodeID = targetNodeID;
        linkVM.TargetDecorator = null;
        linkVM.TargetPadding = 2;
        linkVM.TargetPortID = targetNodeID;
        linkVM.Constraints = DEFAULT_CONNECTOR_CONSTRAINTS;

        linkVM.Segments = new ObservableCollection<IConnectorSegment>() { new StraightSegment() };

        linkVM.Annotations =
            new AnnotationCollection()
            {
                new AnnotationEditorViewModel
                {
                    ReadOnly = true,
                    Constraints = DEFAULT_ANNOTATION_CONSTRAINTS,
                },
            };

        linkVM.ZIndex = 1;
    }

    internal static LinkViewModel CreateLink(this SfDiagram diagram, string sourceNodeID, string targetNodeID, LinkType linkType)
    {
        LinkViewModel       linkVM = new LinkViewModel(linkType);
        _InitializeLink(linkVM, sourceNodeID, targetNodeID);
        return linkVM;
    }

    /// <summary>
    /// The wrapper subscribes to the device link's changes, so whoever removes it from the diagram
    /// must dispose it.
    /// </summary>
    internal static LinkViewModel CreateStatusNetworkLink(this SfDiagram diagram, string sourceNodeID, string targetNodeID, NetworkDeviceLinkViewModel linkVM)
    {
        NetworkLinkViewModel networkLinkVM = new NetworkLinkViewModel(linkVM);
        _InitializeLink(networkLinkVM, sourceNodeID, targetNodeID);
        return networkLinkVM;
    }

    /// <summary>
    /// Same as the network variant, but quality is tracked from the child device; the result also
    /// needs Dispose.
    /// </summary>
    internal static LinkViewModel CreateStatusFieldLink(this SfDiagram diagram, string sourceNodeID, string targetNodeID, ChildDeviceViewModel device)
    {
        FieldLinkViewModel linkVM = new FieldLinkViewModel(device);
        _InitializeLink(linkVM, sourceNodeID, targetNodeID);
        return linkVM;
    }

    internal static QuickCommandViewModel CreateQuickCommand(this SfDiagram diagram, bool isInternal = false, bool isOEMVariant = false)
    {
        Debug.Assert(diagram is not null);

        // FindResource throws when a key is missing, so these resources must be reachable from the
        // diagram. The offsets are fractions of the node's bounds.
        QuickCommandViewModel ret = new()
        {
            ContentTemplate = (DataTemplate)diagram.FindResource("QuickCommandTemplate"),
            Shape         = diagram.FindResource("Ellipse"),
            OffsetX       = 0.5,
            OffsetY       = 1.0,
        };

        if (isInternal)
            ret.ShapeStyle        = (System.Windows.Style)diagram.FindResource("InternalQuickCommandStyle");
        else
            ret.ShapeStyle        = (System.Windows.Style)diagram.FindResource("QuickCommandStyle");

        return ret;
    }
}
