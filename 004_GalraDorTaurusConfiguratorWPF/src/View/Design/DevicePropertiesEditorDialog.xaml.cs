/*
 * Window that hosts DevicePropertiesEditorControl. It forwards its Device property to that control
 * and closes itself when the current editor view model raises RequestCloseWindow. Setting Device
 * replaces the control's DataContext, and the DataContextChanged handler moves the close
 * subscription from the old view model to the new one.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using System.Windows;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using System;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Логика взаимодействия для DevicePropertiesEditorDialog.xaml
    /// </summary>
    public partial class DevicePropertiesEditorDialog : AdaptableDialog
    {
        public DeviceViewModel Device
        {
            get => editorControl?.Device;

            set
            {
                if (editorControl != null)
                {
                    editorControl.Device = value;
                }
            }
        }

        public DevicePropertiesEditorDialog()
        {
            InitializeComponent();
            ApplyLocalization();

            editorControl.DataContextChanged += (s, e) =>
            {
                // Unsubscribing the previous view model stops a replaced editor from closing this
                // dialog. A null or other DataContext only removes the old subscription.
                if(e.OldValue is DevicePropertiesEditorViewModel oldVm)
                {
                    oldVm.RequestCloseWindow -= DevicePropertiesEditor_RequestCloseWindow;
                }

                if (e.NewValue is DevicePropertiesEditorViewModel newVm) 
                {
                    newVm.RequestCloseWindow += DevicePropertiesEditor_RequestCloseWindow;
                }
            };
        }

        private void DevicePropertiesEditor_RequestCloseWindow(object sender, EventArgs e)
        {
            Close();
        }

        protected override void ApplyLocalization()
        {
            Title = Catalog.GetString("Device properties");
        }
    }
}
