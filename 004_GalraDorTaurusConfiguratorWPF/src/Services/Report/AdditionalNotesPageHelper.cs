/*
 * Fills one PDF page with a localized "Additional notes:" heading at the top, then the notes text
 * below it. Each block starts at the vertical offset that PdfReportHelper.AppendTextVertical
 * returned for the block before.
 */
using System.Diagnostics;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
  /// <summary>
  /// Produces a page with some additional notes for pdf reports
  /// </summary>
  public static class AdditionalNotesPageHelper
  {
    #region Methods

    public static void FillPage(PdfPage page, string notes)
    {
      Debug.Assert(page is not null);
      Debug.Assert(notes is not null);

      float offset = 0;
      string text;
      PdfGraphics graphics = page.Graphics;

      text = GettextHelper.Catalog.GetString("Additional notes:");
      offset = PdfReportHelper.AppendTextVertical(graphics, text, PdfReportHelper.TitleFont, offset);
      text = notes;
      // Passing the page's client width bounds the layout of the notes text to the printable area.
      offset = PdfReportHelper.AppendTextVertical(graphics, text, PdfReportHelper.TextFont, offset, page.GetClientSize().Width);
    }
    #endregion

  }
}
