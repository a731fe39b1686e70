// Stand-in for Syncfusion.Tools.Wpf (not served here): the wizard of the build, import, export,
// report and FCP windows. A plain WPF ContentControl that shows its selected page, under the
// page's title and description, above a row of Back, Next, Finish and Cancel buttons (Finish and
// Cancel raise their events, then close the window). MoveNext goes to the page's NextPage, or
// else the following page, after the page's Selecting and the wizard's SelectedPageChanging
// handlers have let it.
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Syncfusion.Windows.Tools.Controls;

/// <summary>
/// A plain WPF ContentControl that builds its layout in code, with no Syncfusion template or
/// styling: the selected page's Title and Description sit above its content, over Back, Next,
/// Finish and Cancel buttons whose captions bind to the text properties. RefreshButtons sets the
/// button states when any property WizardControl registers changes, when a property of the selected
/// page changes and when the items change; a page's nullable switch, where set, overrides the
/// wizard's. MoveNext pushes the old page on a history stack only after the target's Selecting and
/// then SelectedPageChanging allow it, and Back pops from that stack. HelpText is stored, but no
/// button shows it.
/// </summary>
public class CancelRoutedEventArgs : RoutedEventArgs
{
    public bool Cancel { get; set; }
}

public class WizardPageSelectionChangeEventArgs : CancelRoutedEventArgs
{
    public WizardPageSelectionChangeEventArgs(WizardPage oldPage, WizardPage newPage)
    {
        OldPage = oldPage;
        NewPage = newPage;
    }

    public WizardPage OldPage { get; }

    public WizardPage NewPage { get; }
}

/// <summary>
/// A wizard page. Its button switches are unset (null) until a page sets them; the wizard's own
/// switches apply then.
/// </summary>
public class WizardPage : ContentControl
{
    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(WizardPage));
    public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(nameof(Description), typeof(string), typeof(WizardPage));
    public static readonly DependencyProperty NextPageProperty = DependencyProperty.Register(nameof(NextPage), typeof(WizardPage), typeof(WizardPage));
    public static readonly DependencyProperty NextEnabledProperty = DependencyProperty.Register(nameof(NextEnabled), typeof(bool?), typeof(WizardPage));
    public static readonly DependencyProperty BackEnabledProperty = DependencyProperty.Register(nameof(BackEnabled), typeof(bool?), typeof(WizardPage));
    public static readonly DependencyProperty CancelEnabledProperty = DependencyProperty.Register(nameof(CancelEnabled), typeof(bool?), typeof(WizardPage));
    public static readonly DependencyProperty CancelVisibleProperty = DependencyProperty.Register(nameof(CancelVisible), typeof(bool?), typeof(WizardPage));
    public static readonly DependencyProperty FinishEnabledProperty = DependencyProperty.Register(nameof(FinishEnabled), typeof(bool?), typeof(WizardPage));
    public static readonly DependencyProperty FinishVisibleProperty = DependencyProperty.Register(nameof(FinishVisible), typeof(bool?), typeof(WizardPage));

    public event EventHandler<CancelRoutedEventArgs> Selecting;

    internal WizardControl Owner { get; set; }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        if (e.Property.OwnerType == typeof(WizardPage) && Owner?.SelectedWizardPage == this)
        {
            Owner.RefreshButtons();
        }
    }

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

    public string Description { get => (string)GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }

    public WizardPage NextPage { get => (WizardPage)GetValue(NextPageProperty); set => SetValue(NextPageProperty, value); }

    public bool? NextEnabled { get => (bool?)GetValue(NextEnabledProperty); set => SetValue(NextEnabledProperty, value); }

    public bool? BackEnabled { get => (bool?)GetValue(BackEnabledProperty); set => SetValue(BackEnabledProperty, value); }

    public bool? CancelEnabled { get => (bool?)GetValue(CancelEnabledProperty); set => SetValue(CancelEnabledProperty, value); }

    public bool? CancelVisible { get => (bool?)GetValue(CancelVisibleProperty); set => SetValue(CancelVisibleProperty, value); }

    public bool? FinishEnabled { get => (bool?)GetValue(FinishEnabledProperty); set => SetValue(FinishEnabledProperty, value); }

    public bool? FinishVisible { get => (bool?)GetValue(FinishVisibleProperty); set => SetValue(FinishVisibleProperty, value); }

    internal bool RaiseSelecting()
    {
        var args = new CancelRoutedEventArgs();
        Selecting?.Invoke(this, args);
        return !args.Cancel;
    }
}

[ContentProperty(nameof(Items))]
public class WizardControl : ContentControl
{
    public static readonly DependencyProperty SelectedWizardPageProperty = DependencyProperty.Register(nameof(SelectedWizardPage), typeof(WizardPage), typeof(WizardControl),
        new PropertyMetadata(null, (d, e) => ((WizardControl)d)._page.Content = e.NewValue));
    public static readonly DependencyProperty BackTextProperty = DependencyProperty.Register(nameof(BackText), typeof(string), typeof(WizardControl));
    public static readonly DependencyProperty NextTextProperty = DependencyProperty.Register(nameof(NextText), typeof(string), typeof(WizardControl));
    public static readonly DependencyProperty FinishTextProperty = DependencyProperty.Register(nameof(FinishText), typeof(string), typeof(WizardControl));
    public static readonly DependencyProperty HelpTextProperty = DependencyProperty.Register(nameof(HelpText), typeof(string), typeof(WizardControl));
    public static readonly DependencyProperty CancelTextProperty = DependencyProperty.Register(nameof(CancelText), typeof(string), typeof(WizardControl));
    public static readonly DependencyProperty NextEnabledProperty = DependencyProperty.Register(nameof(NextEnabled), typeof(bool), typeof(WizardControl), new PropertyMetadata(true));
    public static readonly DependencyProperty CancelEnabledProperty = DependencyProperty.Register(nameof(CancelEnabled), typeof(bool), typeof(WizardControl), new PropertyMetadata(true));
    public static readonly DependencyProperty CancelVisibleProperty = DependencyProperty.Register(nameof(CancelVisible), typeof(bool), typeof(WizardControl), new PropertyMetadata(true));
    public static readonly DependencyProperty FinishEnabledProperty = DependencyProperty.Register(nameof(FinishEnabled), typeof(bool), typeof(WizardControl), new PropertyMetadata(true));
    public static readonly DependencyProperty FinishVisibleProperty = DependencyProperty.Register(nameof(FinishVisible), typeof(bool), typeof(WizardControl), new PropertyMetadata(true));

    private readonly ContentControl _page = new ContentControl();
    private readonly StackPanel _buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
    private readonly Stack<WizardPage> _history = new Stack<WizardPage>();
    private readonly Button _back, _next, _finish, _cancel;

    public WizardControl()
    {
        Items = new ObservableCollection<WizardPage>();
        Items.CollectionChanged += Items_CollectionChanged;
        _back = AddButton(nameof(BackText), (s, e) => MoveBack());
        _next = AddButton(nameof(NextText), (s, e) => { Next?.Invoke(this, e); MoveNext(); });
        _finish = AddButton(nameof(FinishText), (s, e) => { Finish?.Invoke(this, e); Window.GetWindow(this)?.Close(); });
        _cancel = AddButton(nameof(CancelText), (s, e) => { Cancel?.Invoke(this, e); Window.GetWindow(this)?.Close(); });
        var panel = new DockPanel();
        DockPanel.SetDock(_buttons, Dock.Bottom);
        panel.Children.Add(_buttons);
        foreach (string header in new[] { "Title", "Description" })
        {
            var text = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(4) };
            text.SetBinding(TextBlock.TextProperty, new Binding("SelectedWizardPage." + header) { Source = this });
            DockPanel.SetDock(text, Dock.Top);
            panel.Children.Add(text);
        }

        panel.Children.Add(_page);
        Content = panel;
    }

    private Button AddButton(string textProperty, RoutedEventHandler click)
    {
        var button = new Button { MinWidth = 75, Margin = new Thickness(4) };
        button.SetBinding(ContentProperty, new Binding(textProperty) { Source = this });
        button.Click += click;
        _buttons.Children.Add(button);
        return button;
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        if (e.Property.OwnerType == typeof(WizardControl))
        {
            RefreshButtons();
        }
    }

    /// <summary>
    /// A page's switch, where set, wins over the wizard's.
    /// </summary>
    internal void RefreshButtons()
    {
        WizardPage page = SelectedWizardPage;
        _back.IsEnabled = _history.Count > 0 && page?.BackEnabled != false;
        _next.IsEnabled = page != null && NextOf(page) != null && (page.NextEnabled ?? NextEnabled);
        _finish.IsEnabled = page?.FinishEnabled ?? FinishEnabled;
        _finish.Visibility = (page?.FinishVisible ?? FinishVisible) ? Visibility.Visible : Visibility.Collapsed;
        _cancel.IsEnabled = page?.CancelEnabled ?? CancelEnabled;
        _cancel.Visibility = (page?.CancelVisible ?? CancelVisible) ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// The page's NextPage, or else the page that follows it.
    /// </summary>
    private WizardPage NextOf(WizardPage page)
    {
        int index = Items.IndexOf(page);
        return page.NextPage ?? (index + 1 < Items.Count ? Items[index + 1] : null);
    }

    private void MoveBack()
    {
        if (_history.Count > 0)
        {
            SelectedWizardPage = _history.Pop();
            SelectedPageChanged?.Invoke(this, new RoutedEventArgs());
        }
    }

    public event RoutedEventHandler Next;

    public event RoutedEventHandler Cancel;

    public event RoutedEventHandler Finish;

    public event EventHandler<WizardPageSelectionChangeEventArgs> SelectedPageChanging;

    public event RoutedEventHandler SelectedPageChanged;

    public ObservableCollection<WizardPage> Items { get; }

    public WizardPage SelectedWizardPage { get => (WizardPage)GetValue(SelectedWizardPageProperty); set => SetValue(SelectedWizardPageProperty, value); }

    public string BackText { get => (string)GetValue(BackTextProperty); set => SetValue(BackTextProperty, value); }

    public string NextText { get => (string)GetValue(NextTextProperty); set => SetValue(NextTextProperty, value); }

    public string FinishText { get => (string)GetValue(FinishTextProperty); set => SetValue(FinishTextProperty, value); }

    public string HelpText { get => (string)GetValue(HelpTextProperty); set => SetValue(HelpTextProperty, value); }

    public string CancelText { get => (string)GetValue(CancelTextProperty); set => SetValue(CancelTextProperty, value); }

    public bool NextEnabled { get => (bool)GetValue(NextEnabledProperty); set => SetValue(NextEnabledProperty, value); }

    public bool CancelEnabled { get => (bool)GetValue(CancelEnabledProperty); set => SetValue(CancelEnabledProperty, value); }

    public bool CancelVisible { get => (bool)GetValue(CancelVisibleProperty); set => SetValue(CancelVisibleProperty, value); }

    public bool FinishEnabled { get => (bool)GetValue(FinishEnabledProperty); set => SetValue(FinishEnabledProperty, value); }

    public bool FinishVisible { get => (bool)GetValue(FinishVisibleProperty); set => SetValue(FinishVisibleProperty, value); }

    public void MoveNext()
    {
        WizardPage current = SelectedWizardPage;
        if (current is null)
        {
            return;
        }

        WizardPage target = NextOf(current);
        if (target is null || !target.RaiseSelecting())
        {
            return;
        }

        var args = new WizardPageSelectionChangeEventArgs(current, target);
        SelectedPageChanging?.Invoke(this, args);
        if (args.Cancel)
        {
            return;
        }

        _history.Push(current);
        SelectedWizardPage = target;
        SelectedPageChanged?.Invoke(this, new RoutedEventArgs());
    }

    /// <summary>
    /// The first page is shown once there is one; a removed selected page gives way to the first.
    /// </summary>
    private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (WizardPage page in Items)
        {
            page.Owner = this;
        }

        if (SelectedWizardPage is null || !Items.Contains(SelectedWizardPage))
        {
            SelectedWizardPage = Items.Count > 0 ? Items[0] : null;
        }

        RefreshButtons();
    }
}
