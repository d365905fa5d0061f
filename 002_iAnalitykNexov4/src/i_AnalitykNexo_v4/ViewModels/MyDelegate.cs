namespace i_AnalitykNexo_v4.ViewModels
{
    /// <summary>Reloads the tabs (MainWindow_ViewModel.WyswietlZakladki), handed to each tab header.</summary>
    public delegate void MyDelegate();
}
