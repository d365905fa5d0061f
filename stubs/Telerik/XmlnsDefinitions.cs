/*
 * Stand-in for Telerik UI for WPF: maps the Telerik XAML namespace to the stand-in's CLR
 * namespaces, so the project's XAML compiles against it.
 */
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Pivot.Core")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Charting")]
