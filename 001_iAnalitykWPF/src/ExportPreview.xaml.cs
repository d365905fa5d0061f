/*
 * Code-behind for a Telerik window whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Controls;

namespace i_Analityk_WPF
{
    public partial class ExportPreview : RadWindow
    {
        public ExportPreview()
        {
            InitializeComponent();
        }
    }
}
