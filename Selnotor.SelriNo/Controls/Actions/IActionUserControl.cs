using Selnotor.SelriNo.Presenters;

namespace Selnotor.SelriNo.Controls.Actions
{
    public delegate void EventTableEntryPresenterChangedHandler(EventTableEntryPresenter presenter);

    /// <summary>
    /// An editor for one action type. Every change is written to the presenter's entry at once and
    /// raises EventTableEntryPresenterChanged.
    /// </summary>
    public interface IActionUserControl
    {
        event EventTableEntryPresenterChangedHandler EventTableEntryPresenterChanged;

        /// <summary>
        /// Showing an editor also switches help to its section.
        /// </summary>
        void Show(bool show);

        void SetEventTableEntryPresenter(EventTableEntryPresenter presenter);
    }
}
