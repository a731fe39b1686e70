// Stand-in for Syncfusion.Pdf.Base (not served here): the PDF document model of the report
// builders and the events-log export. It hands on to PDFsharp 6.2.4, so a report is a real PDF:
// sections of pages in order, each page drawn inside the document's margins.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PdfSharp.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf;

/// <summary>
/// Builds the report as a PDFsharp document. Each section copies the document's page settings when
/// it is added, so later changes to the document's settings do not reach it. Each page added to a
/// section is inserted after all pages of earlier sections and of its own, at the size that
/// section's orientation gives. A page's drawing surface is made on first use and shifted by the
/// margin, so (0, 0) lands inside it. Save closes every page's surface, copies the document
/// information with null text as empty, and then writes the file.
/// </summary>
public enum PdfPageOrientation
{
    Portrait,
    Landscape,
}

public static class PdfPageSize
{
    /// <summary>
    /// 210 x 297 mm, in points.
    /// </summary>
    public static readonly SizeF A4 = new SizeF(595f, 842f);
}

public class PdfPageSettings
{
    public SizeF Size { get; set; } = PdfPageSize.A4;

    public PdfPageOrientation Orientation { get; set; }

    internal float Margin { get; private set; } = 40f;

    public void SetMargins(float margin)
    {
        Margin = margin;
    }

    /// <summary>
    /// Size of the sheet as it lies: landscape puts the longer side across.
    /// </summary>
    internal SizeF PageSize
    {
        get
        {
            float shorter = Math.Min(Size.Width, Size.Height);
            float longer = Math.Max(Size.Width, Size.Height);
            return Orientation == PdfPageOrientation.Landscape ? new SizeF(longer, shorter) : new SizeF(shorter, longer);
        }
    }

    internal PdfPageSettings Clone() => (PdfPageSettings)MemberwiseClone();
}

public class PdfDocumentInformation
{
    public string Author { get; set; }

    public string Creator { get; set; }

    public string Subject { get; set; }

    public string Title { get; set; }

    public DateTime CreationDate { get; set; } = DateTime.Now;

    public DateTime ModificationDate { get; set; } = DateTime.Now;
}

public class PdfDocument : IDisposable
{
    internal readonly PdfSharp.Pdf.PdfDocument Document = new PdfSharp.Pdf.PdfDocument();

    public PdfDocument()
    {
        Sections = new PdfSectionCollection(this);
    }

    public PdfPageSettings PageSettings { get; } = new PdfPageSettings();

    public PdfDocumentInformation DocumentInformation { get; } = new PdfDocumentInformation();

    public PdfSectionCollection Sections { get; }

    public void Save(string fileName)
    {
        foreach (PdfPage page in Sections.SelectMany(s => s.Pages))
        {
            page.Close();
        }

        Document.Info.Author = DocumentInformation.Author ?? string.Empty;
        Document.Info.Creator = DocumentInformation.Creator ?? string.Empty;
        Document.Info.Subject = DocumentInformation.Subject ?? string.Empty;
        Document.Info.Title = DocumentInformation.Title ?? string.Empty;
        Document.Info.CreationDate = DocumentInformation.CreationDate;
        Document.Info.ModificationDate = DocumentInformation.ModificationDate;
        Document.Save(fileName);
    }

    public void Dispose()
    {
        Document.Dispose();
    }
}

public class PdfSectionCollection : IEnumerable<PdfSection>
{
    private readonly PdfDocument _document;
    private readonly List<PdfSection> _sections = new List<PdfSection>();

    internal PdfSectionCollection(PdfDocument document)
    {
        _document = document;
    }

    public int Count => _sections.Count;

    public PdfSection this[int index] => _sections[index];

    /// <summary>
    /// The new section takes a copy of the document's page settings as they are now.
    /// </summary>
    public PdfSection Add()
    {
        var section = new PdfSection(_document, _document.PageSettings.Clone());
        _sections.Add(section);
        return section;
    }

    public IEnumerator<PdfSection> GetEnumerator() => _sections.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public class PdfSection
{
    internal PdfSection(PdfDocument document, PdfPageSettings pageSettings)
    {
        Document = document;
        PageSettings = pageSettings;
        Pages = new PdfSectionPageCollection(this);
    }

    internal PdfDocument Document { get; }

    public PdfPageSettings PageSettings { get; }

    public PdfSectionPageCollection Pages { get; }
}

public class PdfSectionPageCollection : IEnumerable<PdfPage>
{
    private readonly PdfSection _section;
    private readonly List<PdfPage> _pages = new List<PdfPage>();

    internal PdfSectionPageCollection(PdfSection section)
    {
        _section = section;
    }

    public int Count => _pages.Count;

    public PdfPage this[int index] => _pages[index];

    /// <summary>
    /// Appends a page to this section; in the file it follows the section's other pages, before
    /// the pages of later sections.
    /// </summary>
    public PdfPage Add()
    {
        PdfDocument document = _section.Document;
        int index = document.Sections.TakeWhile(s => s != _section).Sum(s => s.Pages.Count) + _pages.Count;

        PdfSharp.Pdf.PdfPage pdfPage = document.Document.InsertPage(index);
        SizeF size = _section.PageSettings.PageSize;
        pdfPage.Width = XUnit.FromPoint(size.Width);
        pdfPage.Height = XUnit.FromPoint(size.Height);

        var page = new PdfPage(_section, pdfPage);
        _pages.Add(page);
        return page;
    }

    public IEnumerator<PdfPage> GetEnumerator() => _pages.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public class PdfPage
{
    private readonly PdfSharp.Pdf.PdfPage _page;
    private PdfGraphics _graphics;

    internal PdfPage(PdfSection section, PdfSharp.Pdf.PdfPage page)
    {
        Section = section;
        _page = page;
    }

    public PdfSection Section { get; }

    /// <summary>
    /// Draws inside the margins: (0, 0) is the top left corner of the client area.
    /// </summary>
    public PdfGraphics Graphics
    {
        get
        {
            if (_graphics is null)
            {
                float margin = Section.PageSettings.Margin;
                XGraphics gfx = XGraphics.FromPdfPage(_page);
                gfx.TranslateTransform(margin, margin);
                _graphics = new PdfGraphics(gfx, GetClientSize());
            }
            return _graphics;
        }
    }

    public SizeF GetClientSize()
    {
        float margin = Section.PageSettings.Margin;
        SizeF size = Section.PageSettings.PageSize;
        return new SizeF(size.Width - 2 * margin, size.Height - 2 * margin);
    }

    internal void Close()
    {
        _graphics?.Close();
        _graphics = null;
    }
}
