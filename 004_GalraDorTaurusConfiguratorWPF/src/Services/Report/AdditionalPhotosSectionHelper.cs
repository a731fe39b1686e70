using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
  /// <summary>
  /// Produces a section with additional photos for pdf reports
  /// </summary>
  public static class AdditionalPhotosSectionHelper
  {
    #region Methods

    public static void FillSection(PdfSection section, IEnumerable<PhotoItem> photos)
    {
      Debug.Assert(section is not null);
      Debug.Assert(photos is not null);

      float offset = 0;
      string text;
      PdfPage page = section.Pages.Add();
      PdfGraphics graphics = page.Graphics;

      text = GettextHelper.Catalog.GetString("Additional photos:");
      offset = PdfReportHelper.AppendTextVertical(graphics, text, PdfReportHelper.TitleFont, offset);

      // The 6 points leave room under each image for a one-line description in the text font.
      float textHeight = (PdfReportHelper.TextFont.Height + 6); // Text margin
      // Images are bounded by the page width and by the height left under the title and one
      // caption line, so one photo and its description fit on a page.
      float maxHeight = System.Math.Min(graphics.ClientSize.Width, graphics.ClientSize.Height - offset - textHeight);
      // Follow-on pages reuse the title offset, leaving the same top gap even though they carry no
      // title.
      float firstPageOffset = offset;

      foreach (PhotoItem item in photos)
      {
        // The bitmap loads from disk and throws when the file is missing or is not an image.
        // It is read from memory, so the file is not locked; it is not disposed, because the
        // document may still read it when saved.
        Bitmap bitmap = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(item.Path)));
        offset = PdfReportHelper.AppendImage(graphics, bitmap, offset, maxHeight);
        if (!string.IsNullOrWhiteSpace(item.Description))
        {
          text = item.Description;
          offset = PdfReportHelper.AppendCenteredTextVertical(graphics, text, PdfReportHelper.TextFont, offset);
        }

        // Each image gets its own page
        if (section.Pages.Count < photos.Count())
        {
          // A new page is added only while there are fewer pages than photos, so the last photo
          // leaves no empty trailing page; this assumes the section starts with no pages.
          page = section.Pages.Add();
          graphics = page.Graphics;
          offset = firstPageOffset;
        }
      }
    }
    #endregion

  }
}
