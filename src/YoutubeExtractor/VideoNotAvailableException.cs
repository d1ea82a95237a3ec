/*
 * Plain exception carrying an optional message, with no extra data of its own.
 */
using System;

namespace YoutubeExtractor
{
    public class VideoNotAvailableException : Exception
    {
        public VideoNotAvailableException()
        {
        }

        public VideoNotAvailableException(string message)
            : base(message)
        {
        }
    }
}
