// Stand-in for the licence holder of the Xceed WPF DataGrid, which no package registry serves.
// It only holds the key that App.OnStartup sets; the program uses no Xceed control, so nothing
// reads or checks it.
namespace Xceed.Wpf.DataGrid
{
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }
}
