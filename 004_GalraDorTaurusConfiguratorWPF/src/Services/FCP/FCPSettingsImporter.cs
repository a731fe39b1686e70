/*
 * Reads FCP zone settings from an external file and applies them to the current design.
 * ValidateData runs a bundled converter utility on the file and deserializes its JSON output into
 * a DeviceInfoJSonStruct held in _deviceInfo. It then checks each system's coordinator and devices
 * against the nodes and loops in that struct. Execute reads the same stored _deviceInfo to copy
 * each matched loop address's zone into the device properties, so ValidateData must run first.
 * Validation yields FCPValdationItem rows, and a non-empty Result marks a problem.
 */
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Localization;
using DataTypes = GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using System.Text;
using System.Text.Json;
using System;

namespace GalraDor.TaurusConfigurator.WPF.Services.FCP
{
    public class FCPSettingsImporter
    {
        private const string FCP_PATH = @"Utilities\";
        private const string ADVANCED_PATH = @"AdvancedFCP\AdvancedToTaurex.exe";
        private readonly DesignViewModel _designVM;

        /// <summary>
        /// Set by every ValidateData call and read by Execute. It is null when the last conversion
        /// produced nothing.
        /// </summary>
        private DeviceInfoJSonStruct _deviceInfo;

        public FCPSettingsImporter(DesignViewModel designVM)
        {
            Debug.Assert(designVM != null);

            _designVM = designVM;
        }

        /// <summary>
        /// Returns true when the file could not be converted, leaving validationItems null. Returns
        /// false when conversion succeeded, with validationItems holding the check results. An
        /// exception raised while running the converter reaches the caller after an error dialog.
        /// </summary>
        public bool ValidateData(string filename, out List<FCPValdationItem> validationItems)
        {
            this._deviceInfo = _GetDeviceInfoStruct(filename);
            validationItems = null;
            if (this._deviceInfo == null) return true;
            validationItems = _ValidateData(this._deviceInfo);
            return false;

        }
        /// <summary>
        /// With confirmation false nothing is changed.
        /// </summary>
        public void Execute(bool confirmation)
        {
            _Execute(confirmation);
        }

        /// <summary>
        /// Starts the converter hidden and without a shell, using the arguments -o c -i and the
        /// file. Exit code 0 deserializes stdout as JSON. Exit code -1 shows a format error dialog.
        /// Any other code writes the first line of stderr to the console. Both non-zero cases
        /// return null.
        /// </summary>
        private DeviceInfoJSonStruct _GetDeviceInfoStruct(string filename)
        {
            Debug.Assert(filename != null);

            // Strips any surrounding quotes and adds exactly one pair, so a path containing spaces
            // reaches the utility as a single argument whether or not it came quoted.
            filename = "\"" + filename.Trim('"') + "\"";

            var p = new Process();
            var psi = new ProcessStartInfo
            {
                FileName = System.IO.Path.Combine(FCP_PATH, ADVANCED_PATH),
                Arguments = "-o c" + " -i " + filename,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            p.StartInfo = psi;

            try
            {
                p.Start();

                // Standard output and standard error are read asynchronously before WaitForExit so
                // the utility cannot stall on a full pipe while this process waits for it to exit.
                var outputTask = p.StandardOutput.ReadToEndAsync();
                var errorTask = p.StandardError.ReadToEndAsync();
                p.WaitForExit();
                int exitCode = p.ExitCode;
                if (exitCode == 0)
                {
                    var info = outputTask.Result;
                    Console.WriteLine(info);
                    Console.WriteLine("File correctly converted!");
                    // A deserialization failure lands in the catch below like any other exception.
                    return JsonSerializer.Deserialize<DeviceInfoJSonStruct>(info);
                }
                else if (exitCode == -1)
                {
                    Console.WriteLine("File format not valid!");
                    DialogHelper.ShowError(GettextHelper.Catalog.GetString("File format not valid!"));
                    return null;
                }
                else
                {
                    var stdError = new System.IO.StringReader(errorTask.Result);
                    Console.WriteLine(stdError.ReadLine());
                    return null;
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing executable or malformed JSON, is shown to the
                // user first. It is then rethrown as a plain Exception carrying only the original
                // message.
                DialogHelper.ShowError(e.Message);
                throw new Exception(e.Message);
            }
            finally
            {
                // Runs on every path, including the early returns inside the try.
                p.Dispose();
            }
        }
        /// <summary>
        /// Systems without a coordinator are skipped. A coordinator lacking its node or loop
        /// number, or whose node or loop is absent from the file, yields one error item for that
        /// coordinator and no device items. Otherwise each device gets an item, except skipped
        /// legacy hubs. The item's Result is empty when a loop address matches and says the address
        /// was not found when none does.
        /// </summary>
        private List<FCPValdationItem> _ValidateData(DeviceInfoJSonStruct deviceInfo)
        {
            Debug.Assert(deviceInfo != null);

            var validationItems = new List<FCPValdationItem>();

            bool coordinatorError;

            foreach(var system in _designVM.Systems)
            {
                coordinatorError = false;
                var devices = _designVM.GetDevices(system);
                var coordinator = _designVM.GetCoordinator(system);
                if (coordinator == null)
                    continue;

                var coordinatorFCPNumber = (int?)coordinator.Properties.FCPNumber;
                var coordinatorLoopNumber = (int?)coordinator.Properties.FCPLoopNumber;

                // The coordinator's item starts with an empty Result and enters the list only when
                // an error is found.
                var item = new FCPValdationItem(system, coordinator, default(DataTypes.Severity));
                var result = new StringBuilder();
                if (!coordinatorFCPNumber.HasValue)
                {
                    coordinatorError = true;
                    result.Append(GettextHelper.Catalog.GetString("Missing FCP Node number."));
                    item.Result = result.ToString();
                    item.Severity = DataTypes.Severity.Error;
                    validationItems.Add(item);
                }
                // With the node number missing, the loop number is still checked so both messages
                // share one item, e.g. "Missing FCP Node number. Missing FCP Loop number." The
                // item already in the list is removed and added again with the combined text.
                if (coordinatorError)
                {
                    if (!coordinatorLoopNumber.HasValue)
                    {
                        if (result.Length != 0)
                            result.Append(" ");

                        result.Append(GettextHelper.Catalog.GetString("Missing FCP Loop number."));

                        var index = validationItems.IndexOf(item);
                        validationItems.RemoveAt(index);

                        item.Result = result.ToString();
                        item.Severity = DataTypes.Severity.Error;
                        validationItems.Add(item);
                    }
                }
                else
                {
                    if (!coordinatorLoopNumber.HasValue)
                    {
                        result.Append(GettextHelper.Catalog.GetString("Missing FCP Loop number."));
                        item.Result = result.ToString();
                        item.Severity = DataTypes.Severity.Error;
                        validationItems.Add(item);
                        continue;
                    }

                    var node = deviceInfo.GetNodeByNumber(coordinatorFCPNumber.Value);
                    var loop = node?.GetLoopByNumber(coordinatorLoopNumber.Value);
                    if (node == null || loop == null)
                    {
                        result.Append(GettextHelper.Catalog.GetString("Missing coordinator device in FCP file."));
                        item.Result = result.ToString();
                        item.Severity = DataTypes.Severity.Error;
                        validationItems.Add(item);
                        continue;
                    }
                    if (loop != null)
                    {
                        foreach (var device in devices)
                        {
                            // The test reads the coordinator's properties, not the device's. When
                            // they are Vega hub properties with UseLegacyBehavior set, every
                            // VegaEvacuationHub device in the system gets no item.
                            if (device.Identifier == Data.DataTypes.Devices.DeviceIdentifier.VegaEvacuationHub && coordinator.Properties is VegaEvacuationHubPropertiesViewModel properties && properties.UseLegacyBehavior)
                                continue;

                            var item2 = new FCPValdationItem(system, device, default(DataTypes.Severity));
                            var result2 = new StringBuilder();

                            // A device matches when a loop address's AddressNumber equals its
                            // VirtualAddress. If the file lists the same number twice, the first
                            // entry wins.
                            var loopAddress = loop.Addresses.Where(a => a.AddressNumber == device.VirtualAddress)?.FirstOrDefault();
                            if (loopAddress == null)
                            {
                                result2.Append(GettextHelper.Catalog.GetString("Loop address not found."));
                                item2.Result = result2.ToString();
                                item2.Severity = DataTypes.Severity.Error;
                            }
                            // Added whether or not a match was found. An empty Result marks a
                            // device that Execute will update.
                            validationItems.Add(item2);
                        }
                    }
                }
            }
            return validationItems;
        }
        /// <summary>
        /// Repeats the lookups of _ValidateData against the stored _deviceInfo. It skips without
        /// notice any system whose coordinator is missing, lacks either number, or has no matching
        /// node and loop. Devices without a matching address and skipped legacy hubs also get no
        /// zone.
        /// </summary>
        private void _Execute(bool confirmation)
        {
            if (confirmation)
            {
                foreach(var system in _designVM.Systems)
                {
                    var devices = _designVM.GetDevices(system);
                    var coordinator = _designVM.GetCoordinator(system);
                    if (coordinator == null)
                        continue;

                    var coordinatorFCPNumber = (int?)coordinator.Properties.FCPNumber;
                    var coordinatorLoopNumber = (int?)coordinator.Properties.FCPLoopNumber;

                    if (!(coordinatorFCPNumber.HasValue && coordinatorLoopNumber.HasValue))
                        continue;

                    var node = _deviceInfo.GetNodeByNumber(coordinatorFCPNumber.Value);
                    var loop = node?.GetLoopByNumber(coordinatorLoopNumber.Value);

                    if(loop != null)
                    {
                        foreach(var device in devices)
                        {
                            if (device.Identifier == Data.DataTypes.Devices.DeviceIdentifier.VegaEvacuationHub && coordinator.Properties is VegaEvacuationHubPropertiesViewModel properties && properties.UseLegacyBehavior)
                                continue;

                            var loopAddress = loop.Addresses.Where(a => a.AddressNumber == device.VirtualAddress)?.FirstOrDefault();
                            if (loopAddress != null)
                                device.Properties.FCPZoneNumber = (ushort)loopAddress.Zone;

                        }
                        // Runs once per system with the whole device list, including devices that
                        // kept their old zone.
                        _designVM.UpdateDevices(devices, true);
                    }
                }
            }
        }
    }
}
