/*
 * Chooses, on first request, the configured entry whose height band contains the current
 * Screen.height, and caches it in static fields. It also derives a scale ratio, the current
 * entry's reference height divided by that of the entry with index 0, and caches that too. In the
 * editor the index and the ratio come from the config's stored index rather than the screen. The
 * ratio stays 1 outside play mode or with invalid data. Nothing here resets a cached value, so
 * results reflect the first computation.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using BelmeZa.Logging;

namespace BelmeZa
{
    public class ResolutionManager : IResolutionManager
    {
        public readonly static IglooPath s_ResolutionEnumPath = IglooPath.SCRIPT.Create("Resolutio/{0}.cs");

        private static TaggedLogger s_Logger = TaggedLogger.Get(typeof(ResolutionManager).ToString());

        private static ResolutionData s_BestResolution;
        private static ResolutionData s_MainResolution;
        /// <summary>
        /// Nullable so an unset cache is distinct from any computed ratio.
        /// </summary>
        private static float? s_ResolutionRefRatio;

        public static ResolutionData BestResolution
        {
            get
            {
                return s_BestResolution ?? (s_BestResolution = FindBestCurrentResolution(ResolutionIglooConfig.Instance));
            }
        }

        public static int BestResolutionIndex
        {
            get
            {
                // The editor returns the stored index without reading the screen; a player
                // triggers the screen match.
                return Application.isEditor ? ResolutionIglooConfig.Instance.m_CurrentResolution : BestResolution.m_ResolutionIndex;
            }
        }

        ResolutionData IResolutionManager.BestResolution
        {
            get { return BestResolution; }
        }

        int IResolutionManager.BestResolutionIndex
        {
            get { return BestResolutionIndex; }
        }

        float IResolutionManager.CurrentResolutionRefRatio
        {
            get { return CurrentResolutionRefRatio; }
        }

        private static ResolutionData FindBestCurrentResolution(ResolutionIglooConfig aConfig)
        {
            if (aConfig == null)
            {
                throw new Exception(string.Format("{0}::FindBestCurrentResolution - Unable to select a resolution since {1} was't found.",
                    typeof(ResolutionManager).Name, IglooPath.SCREEN_RESOLUTION_CONFIG.FileName()));
            }

            int lScreenHeight = Screen.height;
            ResolutionData lData = null;

            foreach (ResolutionData lResData in aConfig.m_ResolutionData)
            {
                // Bounds are inclusive and the first match in list order wins: a height of 1080
                // with bands 0–720 then 721–1440 selects the second.
                if (lScreenHeight >= lResData.m_MinHeight &&
                    lScreenHeight <= lResData.m_MaxHeight)
                {
                    lData = lResData;
                    break;
                }
            }

            if (lData == null)
            {
                // The list is non-empty here because Instance runs its validation before
                // returning.
                lData = aConfig.m_ResolutionData[0];

                s_Logger.LogFormat(LogType.Warning, "{0}::FindBestCurrentResolution - Found no resolution because that fits with the current device.\n" +
                                      "Make sure you have correctly set your Resolutions in the Atlas Maker tool.\n" +
                                      "Will use the first resolution as a default.", typeof(ResolutionManager).Name);
            }

            s_Logger.LogFormat(LogType.Log, "{0}::FindBestCurrentResolution - Best Resolution found is {1}\n" +
                           "Screen.height={2}, Screen.orientation={3}", typeof(ResolutionManager).Name, lData, lScreenHeight, Screen.orientation);
            
            return lData;
        }

        public static float CurrentResolutionRefRatio
        {
            get
            {
                //No estoy en la app ni tengo todos los resolutions como asignados
                if (Application.isEditor && (!Application.isPlaying || !ResolutionIglooConfig.Instance.IsDataValid()))
                {
                    // Not cached, so entering play mode or correcting the data takes effect on the
                    // next read.
                    return 1.0f;
                }

                if (s_ResolutionRefRatio != null)
                {
                    return s_ResolutionRefRatio.Value;
                }

                if (!Application.isEditor && !ResolutionIglooConfig.Instance.IsDataValid())
                {
                    // A player with invalid data caches 1, so the division below is skipped.
                    s_ResolutionRefRatio = 1.0f;
                }


                // The float cast avoids integer division: a reference of 1080 over a main
                // reference of 720 gives 1.5, not 1. Requires an entry with index 0.
                return (float)(s_ResolutionRefRatio ?? (s_ResolutionRefRatio = (float)ResolutionIglooConfig.CurrentResolutionData.m_ReferenceHeight / MainResolutionReference.m_ReferenceHeight)); 
            }
        }

        public static ResolutionData MainResolutionReference
        {
            get
            {
                // Looks up m_ResolutionIndex 0, not list position; a failed lookup yields null,
                // which is not cached and is retried on the next read.
                return s_MainResolution ?? 
                       (s_MainResolution = ResolutionIglooConfig.Instance.m_ResolutionData.Find((res) => res.m_ResolutionIndex == 0));
            }
        }
    }
}
