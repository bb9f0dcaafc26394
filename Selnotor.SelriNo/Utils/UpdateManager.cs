/*
 * Fetches the latest released version as the first line of a small text file over HTTP.
 * GetLatestVersion does this blocking; GetLatestVersionAsync does it on a new thread that reports
 * through the LatestVersionCompleted event. In both paths a network failure is swallowed and
 * becomes a null version.
 */
namespace Selnotor.SelriNo.Utils
{
    using System.IO;
    using System.Net;
    using System.Threading;
    using Selnotor.Log;

    delegate void LatestVersionCompletedHandler( System.Version version );

    class UpdateManager
    {
        /// <summary>
        /// Raised on the worker thread, not the UI thread, so a handler that touches controls must
        /// marshal with Invoke.
        /// </summary>
        public event LatestVersionCompletedHandler LatestVersionCompleted;

        public static System.Version GetLatestVersion()
        {
            var webRequest = (HttpWebRequest)WebRequest.Create("http://download.example/product/version.txt");

            webRequest.Method = "GET";

            string version = null;

            try
            {
                var webResponse = webRequest.GetResponse();

                var streamReader = new StreamReader(webResponse.GetResponseStream());

                version = streamReader.ReadLine();

                // Closed to free the connection: with two responses left open to a host, Mono makes
                // a third request wait forever.
                webResponse.Close();
            }
            catch
            { }

            // A failed request gives null, but text that isn't a version string makes the
            // constructor below throw to the caller.
            if (version == null)
            {
                return null;
            }

            return new System.Version(version);
        }

        /// <summary>
        /// Unlike GetLatestVersion, this catches and logs a malformed version, and the event is not
        /// raised; a network failure still raises it with null.
        /// </summary>
        void GetLatestVersionThread()
        {
            try
            {
                var webRequest = (HttpWebRequest)WebRequest.Create("http://www.vendor.example/SelriNo/SelriNo.Net/Updates/Version.mnv");

                webRequest.Method = "GET";

                string version = null;

                try
                {
                    var webResponse = webRequest.GetResponse();

                    var streamReader = new StreamReader(webResponse.GetResponseStream());

                    version = streamReader.ReadLine();

                    webResponse.Close();
                }
                catch
                { }

                System.Version latestVersion = null;

                if (version != null)
                {
                    latestVersion = new System.Version(version);
                }

                // With no subscribers, the result is dropped.
                if( LatestVersionCompleted != null )
                {
                    LatestVersionCompleted( latestVersion );
                }
            }
            catch (System.Exception e)
            {
                Logger.Log("Error getting last version info" + e);
            }
        }

        public void GetLatestVersionAsync()
        {
            var threadDelegate = new ThreadStart(GetLatestVersionThread);

            // The thread is a foreground thread by default, so it can keep the process alive until
            // the request ends.
            var thread = new Thread(threadDelegate);

            thread.Start();
        }
    }
}
