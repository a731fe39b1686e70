// Stand-in for Syncfusion.Pdf.Base's fonts (not served here): the PDF standard fonts the reports
// use, Helvetica and ZapfDingbats, measured and drawn through PDFsharp 6.2.4. PDFsharp draws with
// TrueType faces, so each standard font takes the nearest system face (StandardFontResolver).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace Syncfusion.Pdf.Graphics;

public enum PdfFontFamily
{
    Helvetica,
    ZapfDingbats,
}

public enum PdfFontStyle
{
    Regular,
    Bold,
}

public abstract class PdfFont
{
    private static readonly XGraphics MeasureContext;

    static PdfFont()
    {
        if (GlobalFontSettings.FontResolver is null)
        {
            GlobalFontSettings.FontResolver = new StandardFontResolver();
        }
        MeasureContext = XGraphics.CreateMeasureContext(new XSize(1000, 1000), XGraphicsUnit.Point, XPageDirection.Downwards);
    }

    internal PdfFont(XFont font)
    {
        Font = font;
    }

    internal XFont Font { get; }

    /// <summary>
    /// Goes through PdfFont, so the font resolver is in place before the first face is looked up.
    /// </summary>
    internal static XFont CreateFont(string familyName, float size, bool bold)
    {
        return new XFont(familyName, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
    }

    /// <summary>
    /// Line height, in points.
    /// </summary>
    public float Height => (float)Font.GetHeight();

    public SizeF MeasureString(string text) => MeasureString(text, 0);

    /// <summary>
    /// Size of the text wrapped at the width (0: only at line breaks).
    /// </summary>
    public SizeF MeasureString(string text, float width)
    {
        IList<string> lines = Wrap(text, width);
        return new SizeF(lines.Count == 0 ? 0 : lines.Max(MeasureLine), lines.Count * Height);
    }

    internal virtual string Encode(string text) => text;

    internal float MeasureLine(string line)
    {
        lock (MeasureContext)
        {
            return (float)MeasureContext.MeasureString(Encode(line), Font).Width;
        }
    }

    /// <summary>
    /// Splits at line breaks, then between words where a line would pass the width.
    /// </summary>
    internal IList<string> Wrap(string text, float width)
    {
        var lines = new List<string>();
        foreach (string paragraph in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
        {
            var line = new StringBuilder();
            foreach (string word in paragraph.Split(' '))
            {
                string candidate = line.Length == 0 ? word : line + " " + word;
                if (width > 0 && line.Length > 0 && MeasureLine(candidate) > width)
                {
                    lines.Add(line.ToString());
                    line.Clear().Append(word);
                }
                else
                {
                    line.Clear().Append(candidate);
                }
            }
            lines.Add(line.ToString());
        }
        return lines;
    }
}

public class PdfStandardFont : PdfFont
{
    public PdfStandardFont(PdfFontFamily fontFamily, float size)
        : this(fontFamily, size, PdfFontStyle.Regular)
    {
    }

    public PdfStandardFont(PdfFontFamily fontFamily, float size, PdfFontStyle style)
        : base(CreateFont(fontFamily.ToString(), size, style == PdfFontStyle.Bold))
    {
        FontFamily = fontFamily;
    }

    public PdfFontFamily FontFamily { get; }

    /// <summary>
    /// ZapfDingbats text is written in that font's own codes; 0x21 to 0x7E become the Unicode
    /// dingbats they stand for.
    /// </summary>
    internal override string Encode(string text)
    {
        if (FontFamily != PdfFontFamily.ZapfDingbats)
        {
            return text;
        }

        var encoded = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            encoded.Append(c < 0x21 || c > 0x7E ? c : DingbatExceptions.TryGetValue(c, out char d) ? d : (char)(0x2700 + c - 0x20));
        }
        return encoded.ToString();
    }

    private static readonly Dictionary<char, char> DingbatExceptions = new Dictionary<char, char>
    {
        ['%'] = '\u260E', ['*'] = '\u261B', ['+'] = '\u261E', ['H'] = '\u2605', ['l'] = '\u25CF',
        ['n'] = '\u25A0', ['s'] = '\u25B2', ['t'] = '\u25BC', ['u'] = '\u25C6', ['w'] = '\u25D7',
    };
}

/// <summary>
/// Finds a TrueType face for each standard font among the system's fonts: Arial, Liberation Sans
/// or DejaVu Sans for Helvetica; Segoe UI Symbol or DejaVu Sans for ZapfDingbats. Other families
/// are left to PDFsharp.
/// </summary>
internal class StandardFontResolver : IFontResolver
{
    private static readonly Dictionary<string, string[]> Faces = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
    {
        ["Helvetica"] = new[] { "arial.ttf", "LiberationSans-Regular.ttf", "DejaVuSans.ttf" },
        ["Helvetica|Bold"] = new[] { "arialbd.ttf", "LiberationSans-Bold.ttf", "DejaVuSans-Bold.ttf" },
        ["ZapfDingbats"] = new[] { "seguisym.ttf", "DejaVuSans.ttf" },
        ["ZapfDingbats|Bold"] = new[] { "seguisym.ttf", "DejaVuSans-Bold.ttf", "DejaVuSans.ttf" },
    };

    private readonly Lazy<Dictionary<string, string>> _systemFonts = new Lazy<Dictionary<string, string>>(FindSystemFonts);

    public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
    {
        string key = bold ? familyName + "|Bold" : familyName;
        if (!Faces.TryGetValue(key, out string[] files))
        {
            return null;
        }

        string path = files.Select(f => _systemFonts.Value.TryGetValue(f, out string p) ? p : null).FirstOrDefault(p => p != null);
        return path is null ? null : new FontResolverInfo(path);
    }

    public byte[] GetFont(string faceName) => System.IO.File.ReadAllBytes(faceName);

    private static Dictionary<string, string> FindSystemFonts()
    {
        string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        var folders = new[]
        {
            Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
            "/usr/share/fonts", "/usr/local/share/fonts", System.IO.Path.Combine(home, ".fonts"), System.IO.Path.Combine(home, ".local/share/fonts"),
        };

        var fonts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (string folder in folders.Where(f => !string.IsNullOrEmpty(f) && System.IO.Directory.Exists(f)))
        {
            foreach (string file in System.IO.Directory.EnumerateFiles(folder, "*.ttf", System.IO.SearchOption.AllDirectories))
            {
                string name = System.IO.Path.GetFileName(file);
                if (!fonts.ContainsKey(name))
                {
                    fonts.Add(name, file);
                }
            }
        }
        return fonts;
    }
}
