/*
 * Exposes the selected best resolution, its index, and a reference-height ratio.
 */
namespace BelmeZa
{
    public interface IResolutionManager
    {
        ResolutionData BestResolution { get; }
        int BestResolutionIndex { get; }

        float CurrentResolutionRefRatio { get; }
    }
}
