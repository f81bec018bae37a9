/*
 * Stores height bands, each with min, max and reference heights, in a ScriptableObject that is
 * loaded once and kept as a static singleton. The first successful load repairs the list so it is
 * not null or empty and the current index names an existing entry. Static members read entries by
 * index, by position or as copies, while the IResolutionConfig members let tools edit the list in
 * place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
    #region ResolutionData

    [Serializable]
    public class ResolutionData 
    {
        /// <summary>
        /// Starts at -1 until assigned; the placeholder entry added by ValidateResolutions keeps
        /// this value.
        /// </summary>
        public int m_ResolutionIndex = -1;
        public int m_MaxHeight;
        public int m_MinHeight;
        public int m_ReferenceHeight;
        public string m_ResolutionNameInEnum;

        public override string ToString()
        {
            return string.Format("ResolutionData(index={0}, MinHeight={1}, MaxHeight={2}, ReferenceHeight={3}, ResolutionNameInEnum={4})", m_ResolutionIndex, m_MinHeight, m_MaxHeight, m_ReferenceHeight, m_ResolutionNameInEnum);
        }
    }

    public class ResolutionIglooConfig: ScriptableObject, IResolutionConfig
    {
        private static ResolutionIglooConfig s_Instance;

        public int m_CurrentResolution;
        public List<ResolutionData> m_ResolutionData;

        [HideInInspector]
        public string m_EnumName;

        public static ResolutionIglooConfig Instance
        {
            get
            {
                // Unity's object truthiness treats a missing asset as false, so a failed load
                // leaves the field null and the next access tries to load again.
                if (!s_Instance)
                {
                    s_Instance = IglooPath.LoadResource<ResolutionIglooConfig>(IglooPath.SCREEN_RESOLUTION_CONFIG);

                    if (s_Instance)
                    {
                        // Runs only after a successful load.
                        s_Instance.ValidateResolutions();
                    }
                }

                return s_Instance;
            }
        }

        public static int CurrentResolution
        {
            get 
            {
                // Three modes: a player uses the screen-matched entry, the editor outside play
                // mode reports 0, and play mode in the editor uses the stored field.
                if (!Application.isEditor)
                {
                    return ResolutionManager.BestResolutionIndex;
                }
                else if (!Application.isPlaying)
                {
                    return 0;
                }

                return Instance.m_CurrentResolution; 
            }
        }

        public static List<ResolutionData> ResolutionData
        {
            get { return Instance.m_ResolutionData; }
        }

        public static ResolutionData GetResolutionData(int aResIndex)
        {
            // Matches by m_ResolutionIndex, not list position; List.Find returns null when no
            // entry has that index.
            return Instance.m_ResolutionData.Find(aData =>
            {
                return aData.m_ResolutionIndex == aResIndex;
            });
        }

        public static List<ResolutionData> GetResolutionDataClone()
        {
            var lClone = new List<ResolutionData>();
            foreach (var i in Instance.m_ResolutionData)
            {
                // Copies every field into a new entry, so callers can edit the result without
                // altering the shared asset's entries.
                lClone.Add(new ResolutionData()
                {
                    m_MaxHeight = i.m_MaxHeight,
                    m_MinHeight = i.m_MinHeight,
                    m_ReferenceHeight = i.m_ReferenceHeight,
                    m_ResolutionIndex = i.m_ResolutionIndex,
                    m_ResolutionNameInEnum = i.m_ResolutionNameInEnum,
                });
            }

            return lClone;
        }

        public static ResolutionData CurrentResolutionData
        {
            get
            {
                // Uses CurrentResolution as a list position, whereas GetResolutionData matches
                // m_ResolutionIndex; the two agree only when each entry's index equals its
                // position.
                return Instance.m_ResolutionData[CurrentResolution];
            }
        }

        /// <summary>
        /// Reads and writes the stored field directly, without the mode checks of the static
        /// CurrentResolution.
        /// </summary>
        int IResolutionConfig.CurrentResolution
        {
            get { return m_CurrentResolution; }
            set { m_CurrentResolution = value; }
        }

        List<ResolutionData> IResolutionConfig.Resolutions
        {
            get { return m_ResolutionData; }
        }

        public void AddResolutions(IEnumerable<ResolutionData> aResolutions)
        {
            if (m_ResolutionData == null)
            {
                m_ResolutionData = new List<ResolutionData>();
            }

            m_ResolutionData.AddRange(aResolutions);
        }

        public void ClearResolutions()
        {
            if (m_ResolutionData != null)
            {
                m_ResolutionData.Clear();
            }
        }

        /// <summary>
        /// Rejects a null or empty list, or any entry whose reference height is 0, because
        /// ResolutionManager divides by reference heights to build its ratio.
        /// </summary>
        public bool IsDataValid()
        {
            if (m_ResolutionData == null || m_ResolutionData.Count == 0)
            {
                return false;
            }

            foreach (var i in m_ResolutionData)
            {
                if (i.m_ReferenceHeight == 0)
                {
                    return false;
                }
            }

            return true;
        }

        private void ValidateResolutions()
        {
            if (m_ResolutionData == null)
            {
                m_ResolutionData = new List<ResolutionData>();
            }

            if (m_ResolutionData.Count == 0)
            {
                m_ResolutionData.Add(new ResolutionData());
            }

            // For example, with entries indexed 1 and 2 and a stored value of 5, the stored value
            // is reset to 0.
            if (!m_ResolutionData.Exists(aData => aData.m_ResolutionIndex == m_CurrentResolution))
            {
                m_CurrentResolution = 0;
            }
        }
    }
    #endregion
}
