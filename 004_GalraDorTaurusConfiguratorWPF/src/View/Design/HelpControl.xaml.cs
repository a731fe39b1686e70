/*
 * Builds a legend that pairs a small coloured icon with translated text for each device
 * consistency state, first for network devices and then for child devices. The constructor loads
 * the XAML, fills every text line through ApplyLocalization, and then fetches one
 * DeviceConsistencyConverter from resources. For each legend row it asks that converter twice for
 * one consistency value, once for a fill brush and once for a stroke brush. It hands both brushes
 * to IconShapeHelper, whose shape becomes the Child of that row's named element. The shape for
 * each row is fixed in this code, while the colours come only from the converter.
 */
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.Converters;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.View.Controls;
using System.Globalization;
using System.Windows.Media;
using DataObjects=GalraDor.TaurusConfigurator.Data.Models.DataTypes;


namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
  /// <summary>
  ///   Interaction logic of HelpControl.xaml.
  /// </summary>
  public partial class HelpControl : AdaptableUserControl
  {
    #region Constructors and Destructor

    /// <summary>
    /// Icons are built once here, and nothing in this class rebuilds them later, so each row keeps
    /// the brushes returned while the control was being constructed.
    /// </summary>
    public HelpControl()
      : base(false)
    {
      // Must run first. It creates the named fields used below (netLine1, ndProgrammed,
      // cdToBeUpdated and the rest) and loads the control's resource dictionaries; before it those
      // fields are null.
      InitializeComponent();

      // Only needs the named text elements, not the icons, so it can run before any shape is
      // built; calling it here fills the text before the control is ever shown.
      ApplyLocalization();

      // FindResource searches the control's own resources, just loaded from XAML, and then
      // application resources. A missing "ConsistencyConverter" key throws
      // ResourceReferenceKeyNotFoundException, and an entry of another type fails the cast. This
      // one instance serves every row below.
      DeviceConsistencyConverter deviceConsistencyConverter=(DeviceConsistencyConverter)FindResource(resourceKey: "ConsistencyConverter");
      // Convert is called as a plain method, outside any binding. The enum value picks the state
      // and the ConverterOutputType parameter picks which brush comes back, here the fill. The
      // (Brush) cast throws InvalidCastException for a non-Brush result, while null passes through
      // unchanged.
      Brush                      toBeDiscoveredFillBrush   =(Brush)deviceConsistencyConverter
                                                                                      .Convert(value: DataObjects.DeviceConsistency
                                                                                                                 .ToBeDiscoveredWithoutSN,
                                                                                               targetType: typeof(Brush),
                                                                                               parameter: ConverterOutputType.FillBrush,
                                                                                               culture: CultureInfo.CurrentUICulture);
      // One Convert call yields one brush, so each row makes two calls on the same value. Example:
      // ToBeDiscoveredWithoutSN with FillBrush and then with StrokeBrush gives the pair handed to
      // the triangle below.
      Brush toBeDiscoveredStrokeBrush=(Brush)deviceConsistencyConverter
                                                                             .Convert(value: DataObjects.DeviceConsistency
                                                                                                        .ToBeDiscoveredWithoutSN,
                                                                                      targetType: typeof(Brush),
                                                                                      parameter: ConverterOutputType.StrokeBrush,
                                                                                      culture: CultureInfo.CurrentUICulture);
      // IconShapeHelper receives the target element as well as both brushes. Assigning its result
      // to Child replaces any content the element had from XAML.
      ndToBeDiscoveredWithoutUID.Child=IconShapeHelper.CreateTriangle(control: ndToBeDiscoveredWithoutUID,
                                                                      fillBrush: toBeDiscoveredFillBrush,
                                                                      strokeBrush: toBeDiscoveredStrokeBrush);

      // This row differs from the one above only in consistency value, since both are triangles.
      // ToBeDiscoveredWithSN alone gives it its colours.
      Brush discoveredWithDeviceUIDFillBrush=(Brush)deviceConsistencyConverter
                                                                             .Convert(value: DataObjects.DeviceConsistency
                                                                                                        .ToBeDiscoveredWithSN,
                                                                                      targetType: typeof(Brush),
                                                                                      parameter: ConverterOutputType.FillBrush,
                                                                                      culture: CultureInfo.CurrentUICulture);
      // Stroke counterpart of the fill just requested. If only one of the two calls switched to
      // another consistency value, the icon would mix two states' colours.
      Brush discoveredWithDeviceUIDStrokeBrush=(Brush)deviceConsistencyConverter
                                                                               .Convert(value: DataObjects.DeviceConsistency
                                                                                                          .ToBeDiscoveredWithSN,
                                                                                        targetType: typeof(Brush),
                                                                                        parameter: ConverterOutputType.StrokeBrush,
                                                                                        culture: CultureInfo.CurrentUICulture);
      // Throughout this constructor, elements whose names end in WithUID get a WithSN consistency
      // value and elements ending in WithoutUID get a WithoutSN one. A new row should keep that
      // pairing.
      ndToBeDiscoveredWithUID.Child=IconShapeHelper.CreateTriangle(control: ndToBeDiscoveredWithUID,
                                                                   fillBrush: discoveredWithDeviceUIDFillBrush,
                                                                   strokeBrush: discoveredWithDeviceUIDStrokeBrush);

      // Update rows use an ellipse. The without-UID row takes the network-device-reference value,
      // and the with-UID row below takes ToBeUpdatedWithSN.
      Brush toBeUpdatedFillBrush=(Brush)deviceConsistencyConverter
                                                                  .Convert(value: DataObjects.DeviceConsistency
                                                                                             .ToBeUpdatedWithoutSN,
                                                                           targetType: typeof(Brush),
                                                                           parameter: ConverterOutputType.FillBrush,
                                                                           culture: CultureInfo.CurrentUICulture);
      // Outline for the same ToBeUpdatedWithoutSN state as the fill above; both calls must name
      // the same value for the ellipse to show one state.
      Brush toBeUpdatedStrokeBrush=(Brush)deviceConsistencyConverter
                                                              .Convert(value: DataObjects.DeviceConsistency
                                                                                         .ToBeUpdatedWithoutSN,
                                                                       targetType: typeof(Brush),
                                                                       parameter: ConverterOutputType.StrokeBrush,
                                                                       culture: CultureInfo.CurrentUICulture);
      // Ellipses are used for both network update rows and for the child update row further down,
      // and for no other row, so the shape alone groups those three.
      ndToBeUpdatedWithoutUID.Child=IconShapeHelper.CreateEllipse(control: ndToBeUpdatedWithoutUID,
                                                                  fillBrush: toBeUpdatedFillBrush,
                                                                  strokeBrush: toBeUpdatedStrokeBrush);

      // ToBeUpdatedWithSN is requested again for cdToBeUpdated, so the network and child
      // update rows always share one consistency value and one shape.
      Brush updatedWithDeviceUIDFillBrush=(Brush)deviceConsistencyConverter
                                                                            .Convert(value: DataObjects.DeviceConsistency
                                                                                                       .ToBeUpdatedWithSN,
                                                                                     targetType: typeof(Brush),
                                                                                     parameter: ConverterOutputType.FillBrush,
                                                                                     culture: CultureInfo.CurrentUICulture);
      // Both halves of this pair name ToBeUpdatedWithSN, matching the two calls made later for
      // cdToBeUpdated.
      Brush updatedWithDeviceUIDStrokeBrush=(Brush)deviceConsistencyConverter
                                                                              .Convert(value: DataObjects.DeviceConsistency
                                                                                                         .ToBeUpdatedWithSN,
                                                                                       targetType: typeof(Brush),
                                                                                       parameter: ConverterOutputType.StrokeBrush,
                                                                                       culture: CultureInfo.CurrentUICulture);
      // If this value changes, the two calls for cdToBeUpdated must change with it, or the network
      // and child update icons will stop matching.
      ndToBeUpdatedWithUID.Child=IconShapeHelper.CreateEllipse(control: ndToBeUpdatedWithUID,
                                                               fillBrush: updatedWithDeviceUIDFillBrush,
                                                               strokeBrush: updatedWithDeviceUIDStrokeBrush);

      // Redundancy alignment is requested without an SN variant, so a single element with no UID
      // suffix in its name covers it.
      Brush toBeRedundancyAlignedFillBrush=(Brush)deviceConsistencyConverter
                                                                  .Convert(value: DataObjects.DeviceConsistency
                                                                                             .ToBeRedundancyAligned,
                                                                           targetType: typeof(Brush),
                                                                           parameter: ConverterOutputType.FillBrush,
                                                                           culture: CultureInfo.CurrentUICulture);
      Brush toBeRedundancyAlignedStrokeBrush=(Brush)deviceConsistencyConverter
                                                                      .Convert(value: DataObjects.DeviceConsistency
                                                                                                 .ToBeRedundancyAligned,
                                                                               targetType: typeof(Brush),
                                                                               parameter: ConverterOutputType.StrokeBrush,
                                                                               culture: CultureInfo.CurrentUICulture);
      // Diamonds appear here and on both child association rows, so colour is the only thing
      // separating redundancy alignment from association.
      ndToBeRedundancyAligned.Child=IconShapeHelper.CreateDiamond(control: ndToBeRedundancyAligned,
                                                                  fillBrush: toBeRedundancyAlignedFillBrush,
                                                                  strokeBrush: toBeRedundancyAlignedStrokeBrush);

      // Consistent is requested again for cdProgrammed, so both programmed rows use the same value
      // and the same rectangle shape.
      Brush netProgrammedFillBrush=(Brush)deviceConsistencyConverter.Convert(value: DataObjects.DeviceConsistency.Consistent,
                                                                             targetType: typeof(Brush),
                                                                             parameter: ConverterOutputType.FillBrush,
                                                                             culture: CultureInfo.CurrentUICulture);
      // Outline for the Consistent state, matching the fill requested just above.
      Brush netProgrammedStrokeBrush=(Brush)deviceConsistencyConverter
                                                              .Convert(value: DataObjects.DeviceConsistency.Consistent,
                                                                       targetType: typeof(Brush),
                                                                       parameter: ConverterOutputType.StrokeBrush,
                                                                       culture: CultureInfo.CurrentUICulture);
      // Rectangles are used only for the two rows built from Consistent, this one and
      // cdProgrammed.
      ndProgrammed.Child=IconShapeHelper.CreateRectangle(control: ndProgrammed,
                                                         fillBrush: netProgrammedFillBrush,
                                                         strokeBrush: netProgrammedStrokeBrush);

      // Child-device rows start here and fill the Borders under childDevTB. The association rows
      // use ToBeAssociatedWithoutSN without a UID and
      // ToBeAssociatedWithSN with one.
      Brush toBeAssociatedWithoutUIDFillBrush=(Brush)deviceConsistencyConverter
                                                 .Convert(value: DataObjects.DeviceConsistency.ToBeAssociatedWithoutSN,
                                                          targetType: typeof(Brush),
                                                          parameter: ConverterOutputType.FillBrush,
                                                          culture: CultureInfo.CurrentUICulture);
      // Stroke for the same ToBeAssociatedWithoutSN state as the fill above.
      Brush toBeAssociatedWithoutUIDStrokeBrush=(Brush)deviceConsistencyConverter
                                                                                   .Convert(value: DataObjects.DeviceConsistency
                                                                                                              .ToBeAssociatedWithoutSN,
                                                                                            targetType: typeof(Brush),
                                                                                            parameter: ConverterOutputType.StrokeBrush,
                                                                                            culture: CultureInfo.CurrentUICulture);
      // Both association rows are diamonds and differ only between WithoutSN and WithSN, so their
      // colours are the only visual difference between them.
      cdToBeAssociatedWithoutUID.Child=IconShapeHelper.CreateDiamond(control: cdToBeAssociatedWithoutUID,
                                                                     fillBrush: toBeAssociatedWithoutUIDFillBrush,
                                                                     strokeBrush: toBeAssociatedWithoutUIDStrokeBrush);

      // Fill for the with-UID association row. It follows the WithUID-to-WithSN pairing used
      // throughout.
      Brush toBeAssociatedWithUIDFillBrush=(Brush)deviceConsistencyConverter
                                                      .Convert(value: DataObjects.DeviceConsistency
                                                                                 .ToBeAssociatedWithSN,
                                                               targetType: typeof(Brush),
                                                               parameter: ConverterOutputType.FillBrush,
                                                               culture: CultureInfo.CurrentUICulture);
      // Stroke for ToBeAssociatedWithSN. It must name the same value as the fill above.
      Brush toBeAssociatedWithUIDStrokeBrush=(Brush)deviceConsistencyConverter
                                                                       .Convert(value: DataObjects.DeviceConsistency
                                                                                                  .ToBeAssociatedWithSN,
                                                                                targetType: typeof(Brush),
                                                                                parameter: ConverterOutputType.StrokeBrush,
                                                                                culture: CultureInfo.CurrentUICulture);
      // Last association row; the next rows switch to the linked states.
      cdToBeAssociatedWithUID.Child=IconShapeHelper.CreateDiamond(control: cdToBeAssociatedWithUID,
                                                                  fillBrush: toBeAssociatedWithUIDFillBrush,
                                                                  strokeBrush: toBeAssociatedWithUIDStrokeBrush);

      // The without-UID programming row uses plain ToBeLinkedWithoutSN. The with-UID row below uses
      // ToBeLinkedWithSN.
      Brush toBeProgrammedWithoutUIDFillBrush=(Brush)deviceConsistencyConverter
                                                .Convert(value: DataObjects.DeviceConsistency.ToBeLinkedWithoutSN,
                                                         targetType: typeof(Brush),
                                                         parameter: ConverterOutputType.FillBrush,
                                                         culture: CultureInfo.CurrentUICulture);
      // Stroke for the same ToBeLinkedWithoutSN state as the fill above.
      Brush toBeProgrammedWithoutUIDStrokeBrush=(Brush)deviceConsistencyConverter
                                                                                  .Convert(value: DataObjects.DeviceConsistency
                                                                                                             .ToBeLinkedWithoutSN,
                                                                                           targetType: typeof(Brush),
                                                                                           parameter: ConverterOutputType.StrokeBrush,
                                                                                           culture: CultureInfo.CurrentUICulture);
      // Element names say Programmed while the requested state is ToBeLinked. The pairing lives
      // only in these lines, and the element fields come from the XAML, so renaming an element
      // there breaks these assignments at compile time.
      cdToBeProgrammedWithoutUID.Child=IconShapeHelper.CreateTriangle(control: cdToBeProgrammedWithoutUID,
                                                                      fillBrush: toBeProgrammedWithoutUIDFillBrush,
                                                                      strokeBrush: toBeProgrammedWithoutUIDStrokeBrush);

      // Fill for the with-UID programming row, taken from the WithSN linked state.
      Brush toBeProgrammedWithUIDFillBrush=(Brush)deviceConsistencyConverter
                                                    .Convert(value: DataObjects.DeviceConsistency.ToBeLinkedWithSN,
                                                             targetType: typeof(Brush),
                                                             parameter: ConverterOutputType.FillBrush,
                                                             culture: CultureInfo.CurrentUICulture);
      // Stroke for ToBeLinkedWithSN, matching the fill just requested.
      Brush toBeProgrammedWithUIDStrokeBrush=(Brush)deviceConsistencyConverter
                                                                    .Convert(value: DataObjects.DeviceConsistency
                                                                                               .ToBeLinkedWithSN,
                                                                             targetType: typeof(Brush),
                                                                             parameter: ConverterOutputType.StrokeBrush,
                                                                             culture: CultureInfo.CurrentUICulture);
      // Triangles are shared with the two network discovery rows, so the child programming rows
      // and the discovery rows match in shape and differ only in colour.
      cdToBeProgrammedWithUID.Child=IconShapeHelper.CreateTriangle(control: cdToBeProgrammedWithUID,
                                                                   fillBrush: toBeProgrammedWithUIDFillBrush,
                                                                   strokeBrush: toBeProgrammedWithUIDStrokeBrush);

      // The child "requires updating" row reuses ToBeUpdatedWithSN, the same value as the
      // network with-UID update row.
      Brush toBeUpdatedChildDeviceFillBrush=(Brush)deviceConsistencyConverter
                                                     .Convert(value: DataObjects.DeviceConsistency.ToBeUpdatedWithSN,
                                                              targetType: typeof(Brush),
                                                              parameter: ConverterOutputType.FillBrush,
                                                              culture: CultureInfo.CurrentUICulture);
      // Stroke for ToBeUpdatedWithSN, matching the fill above.
      Brush toBeUpdatedChildDeviceStrokeBrush=(Brush)deviceConsistencyConverter
                                                                            .Convert(value: DataObjects.DeviceConsistency
                                                                                                       .ToBeUpdatedWithSN,
                                                                                     targetType: typeof(Brush),
                                                                                     parameter: ConverterOutputType.StrokeBrush,
                                                                                     culture: CultureInfo.CurrentUICulture);
      // cdToBeUpdated has no UID split: child updates show only the WithSN colours, drawn as an
      // ellipse like the network update rows.
      cdToBeUpdated.Child=IconShapeHelper.CreateEllipse(control: cdToBeUpdated,
                                                        fillBrush: toBeUpdatedChildDeviceFillBrush,
                                                        strokeBrush: toBeUpdatedChildDeviceStrokeBrush);

      // This repeats the Consistent request made for ndProgrammed. The two rectangles differ only
      // in which section they sit under.
      Brush childProgrammedFillBrush=(Brush)deviceConsistencyConverter.Convert(value: DataObjects.DeviceConsistency.Consistent,
                                                                               targetType: typeof(Brush),
                                                                               parameter: ConverterOutputType.FillBrush,
                                                                               culture: CultureInfo.CurrentUICulture);
      // Outline for the second Consistent row, matching the fill above.
      Brush childProgrammedStrokeBrush=(Brush)deviceConsistencyConverter
                                                                .Convert(value: DataObjects.DeviceConsistency.Consistent,
                                                                         targetType: typeof(Brush),
                                                                         parameter: ConverterOutputType.StrokeBrush,
                                                                         culture: CultureInfo.CurrentUICulture);
      // Last icon. Rows do not depend on each other, so a new one can go anywhere after the
      // converter is fetched.
      cdProgrammed.Child=IconShapeHelper.CreateRectangle(control: cdProgrammed,
                                                         fillBrush: childProgrammedFillBrush,
                                                         strokeBrush: childProgrammedStrokeBrush);
    }
    #endregion

    #region Methods


    /// <summary>
    /// Does nothing, so the legend keeps its XAML layout in every interaction mode.
    /// </summary>
    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }


    /// <summary>
    /// Looks up each repeated phrase once and assigns the same string to every line that shows it,
    /// so one catalog entry serves many lines. Network entries span two consecutive lines: a state
    /// line, then a UID line. Child entries span two or three: an assignment line, an optional
    /// state line, then a UID line.
    /// </summary>
    protected override void ApplyLocalization()
    {
      // Each literal is the gettext lookup text, so changing its wording changes which translation
      // is found.
      string requireDiscovery=Catalog.GetString("- Requires discovery");
      // The trailing space is part of the lookup text, so a matching catalog entry must carry it
      // as well.
      string requireUpdating =Catalog.GetString("- Requires updating ");
      // withDeviceUID fills eight lines, four in each section, and withoutDeviceUID fills four,
      // two in each section.
      string withDeviceUID   =Catalog.GetString("- With Unique Identifier");
      string withoutDeviceUID=Catalog.GetString("- Without Unique Identifier");
      // Used once, on netLine10; there is no without-UID redundancy entry.
      string requireAlignment=Catalog.GetString("- Requires alignment for redundancy");
      // Shared by netLine12 and chLine15.
      string programmed      =Catalog.GetString("- Programmed");

      // notAssign heads the two child entries with no parent, chLine1 and chLine3. assign heads
      // the other four, each followed by a state line.
      string notAssign=Catalog.GetString("- Not virtually assigned to a parent network device");
      string assign   =Catalog.GetString("- Virtually assigned to a parent network device");
      // Used on chLine6 and chLine9, the without-UID and with-UID programming entries.
      string requireProg=Catalog.GetString("- Requires programming");

      // The section headings take their own catalog strings and are not shared with any row.
      netDevTB.Text      =Catalog.GetString("Network devices:");
      // netLine1 and netLine3 both read requireDiscovery; only the UID line after each, netLine2
      // or netLine4, tells them apart.
      netLine1.Text      =requireDiscovery;
      netLine2.Text      =withoutDeviceUID;
      netLine3.Text      =requireDiscovery;
      netLine4.Text      =withDeviceUID;
      // By index, netLine5 is the only network line that is not part of a state-and-UID pair. It
      // sits between the discovery lines and the update lines.
      netLine5.Text      =Catalog.GetString("Coordinator only: no expander in warehouse panel or virtual floors");
      // Same layout as discovery: netLine6 and netLine8 share requireUpdating, split by the UID
      // lines that follow.
      netLine6.Text      =requireUpdating;
      netLine7.Text      =withoutDeviceUID;
      netLine8.Text      =requireUpdating;
      netLine9.Text      =withDeviceUID;
      // The redundancy entry pairs only with withDeviceUID.
      netLine10.Text     =requireAlignment;
      netLine11.Text     =withDeviceUID;
      // The programmed entry, like redundancy, has only a with-UID line.
      netLine12.Text     =programmed;
      netLine13.Text     =withDeviceUID;
      // The trailing space is part of this heading's lookup text.
      childDevTB.Text    =Catalog.GetString("Child devices: ");
      // The two unassigned entries have no state line: an assignment line followed directly by a
      // UID line.
      chLine1.Text       =notAssign;
      chLine2.Text       =withoutDeviceUID;
      chLine3.Text       =notAssign;
      chLine4.Text       =withDeviceUID;
      // Assigned entries run three lines: assignment, state, UID. chLine5 to chLine7 cover
      // programming without a UID.
      chLine5.Text       =assign;
      chLine6.Text       =requireProg;
      chLine7.Text       =withoutDeviceUID;
      // chLine8 to chLine10 repeat the programming entry with a UID.
      chLine8.Text       =assign;
      chLine9.Text       =requireProg;
      chLine10.Text      =withDeviceUID;
      // chLine11 to chLine13 cover updating, which has only a with-UID entry.
      chLine11.Text      =assign;
      chLine12.Text      =requireUpdating;
      chLine13.Text      =withDeviceUID;
      // chLine14 to chLine16 cover the programmed entry, also with a UID only.
      chLine14.Text      =assign;
      chLine15.Text      =programmed;
      chLine16.Text      =withDeviceUID;
    }


    #endregion
  }
}
