/*
 * Stand-in for Telerik UI for WPF: the fixed-document and PDF namespaces, which the export
 * preview imports and nothing yet calls. Each holds one empty type so that the namespace exists.
 */
namespace Telerik.Windows.Documents.Fixed.Model
{
    public class RadFixedDocument
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf
{
    public class PdfFormatProvider
    {
    }
}
