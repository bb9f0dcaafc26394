using System;

namespace Brabevia.SharpHid
{
    public class HidFactory
    {
        /// <summary>
        /// The IHid of the executing platform; other platforms throw
        /// PlatformNotSupportedException.
        /// </summary>
        public static IHid getHid()
        {
            switch (ExecutingPlatform.Platform)
            {
                case Platform.Linux:
                    return new LinHid();

                case Platform.Windows:
                    return new WinHid();

                default:
                    throw new PlatformNotSupportedException();
            }
        }
    }
}
