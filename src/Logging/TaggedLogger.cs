/*
 * Formats messages with string.Format and passes them to the engine logger under a fixed tag; Get
 * builds a new logger on each call.
 */
using UnityEngine;

namespace BelmeZa.Logging
{
    public class TaggedLogger
    {
        private readonly string m_Tag;

        private TaggedLogger(string aTag)
        {
            m_Tag = aTag;
        }

        public static TaggedLogger Get(string aTag)
        {
            return new TaggedLogger(aTag);
        }

        public void LogFormat(LogType aLogType, string aFormat, params object[] aArgs)
        {
            Debug.unityLogger.Log(aLogType, m_Tag, string.Format(aFormat, aArgs));
        }
    }
}
