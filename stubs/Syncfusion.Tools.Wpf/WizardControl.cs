// Stand-in for Syncfusion.Tools.Wpf (not served here): the wizard of the build, import, export,
// report and FCP windows. A plain WPF ContentControl that shows its selected page; it has no
// buttons of its own. MoveNext goes to the page's NextPage, or else the following page, after the
// page's Selecting and the wizard's SelectedPageChanging handlers have let it.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Syncfusion.Windows.Tools.Controls;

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
        new PropertyMetadata(null, (d, e) => ((WizardControl)d).Content = e.NewValue));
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

    public WizardControl()
    {
        Items = new ObservableCollection<WizardPage>();
        Items.CollectionChanged += Items_CollectionChanged;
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

        int index = Items.IndexOf(current);
        WizardPage target = current.NextPage ?? (index + 1 < Items.Count ? Items[index + 1] : null);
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

        SelectedWizardPage = target;
        SelectedPageChanged?.Invoke(this, new RoutedEventArgs());
    }

    /// <summary>
    /// The first page is shown once there is one; a removed selected page gives way to the first.
    /// </summary>
    private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (SelectedWizardPage is null || !Items.Contains(SelectedWizardPage))
        {
            SelectedWizardPage = Items.Count > 0 ? Items[0] : null;
        }
    }
}
