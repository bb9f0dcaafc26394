namespace Selnotor.SelriNo.Utils
{   
    using System.Windows.Forms;

    /// <summary>
    /// Message boxes titled SelriNo: an information icon for success, a stop icon for failure.
    /// </summary>
    class FeedbackUtil
    {
        public static void Positive( string message )
        {
            MessageBox.Show( message, "SelriNo", MessageBoxButtons.OK, MessageBoxIcon.Information );
        }

        public static void Negative( string message )
        {
            MessageBox.Show( message, "SelriNo", MessageBoxButtons.OK, MessageBoxIcon.Stop );
        }
    }
}
