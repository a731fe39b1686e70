/*
 * Where a QR code comes from: none, a camera, or a scanner, stored in one byte.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Design;

public enum QRCodeSource : byte
{
    None,
    Camera,
    Scanner   
}
