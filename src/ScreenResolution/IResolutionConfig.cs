/*
 * Describes a resolution store: a current index, an editable list of resolution entries, and a
 * validity check.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
    public interface IResolutionConfig
    {
        int CurrentResolution { get; set; }
        List<ResolutionData> Resolutions { get; }

        void AddResolutions(IEnumerable<ResolutionData> aResolutions);
        void ClearResolutions();
        bool IsDataValid();
    }
}
