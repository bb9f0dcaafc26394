namespace Selnotor.SelriNo.Utils
{
    /// <summary>
    /// Starts SelriNo with the user's login, or stops doing so.
    /// </summary>
    public interface IStartupManager
    {
        void RunOnStartup(bool run);

        bool RunsOnStartup();
    }
}
